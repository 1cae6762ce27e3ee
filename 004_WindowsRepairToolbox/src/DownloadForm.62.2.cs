/*
 * Runs a chain of optional component downloads on the form. When a download finishes, its handler
 * checks for cancellation and compares the saved file's size with the byte total recorded by the
 * progress handler. It then retries or gives up; on success it extracts the archive and appends a
 * timestamped line to a log file before starting the next step. StartDownload12 runs its download
 * only when ComponentCheck05 is checked, and OnDownloadCompleted56 handles its completion;
 * otherwise control passes to StartDownload13 or InstallUpdate. The progress and completion
 * handlers share totalBytes, the stopwatch and the retry counters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Completion handler for the download it retries through DownloadSecondFile. On success it
	/// extracts the archive, logs, and moves on to StartDownload12; any exception shows its message
	/// and resets the controls.
	/// </summary>
	private void ApplyUpdate(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch and progress bar are reset first, so a retry or the next download
			// starts its speed and percentage from zero.
			ResetStopwatch(this.stopwatch);
			SetProgressValue(this.progressBar, 0);
			// Connectivity only chooses the message and icon for a cancelled download; in both
			// branches the partly written file is removed if present.
			if (IsDownloadCancelled(e) && !this.IsInternetAvailable())
			{
				ShowMessageBox(Module.bp<string>(402643147U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2598208252U), this.fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2598208252U), this.fileName2));
				}
			}
			else if (IsDownloadCancelled(e) && this.IsInternetAvailable())
			{
				ShowMessageBox(Module.bn<string>(3442852752U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1544098590U), this.fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4210474986U), this.fileName2));
				}
			}
			SetControlText(this.bytesLabel, Module.bn<string>(3327349861U));
			SetControlText(this.speedLabel, Module.bo<string>(2517493795U));
			SetControlText(this.percentLabel, Module.bo<string>(714427400U));
			SetControlText(this.statusGroup, Module.bo<string>(1333470407U));
			// The labels are reset before this return, so a cancelled download still leaves the
			// form showing its idle text.
			if (IsDownloadCancelled(e))
			{
				return;
			}
			// totalBytes holds the last TotalBytesToReceive reported by the progress handler, and
			// a file of any other length is treated as incomplete.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1340142218U), this.fileName2))) != this.totalBytes)
			{
				// With downloadAttempts at 0 or 1 a mismatch triggers a retry; at 2 the handler
				// gives up, so at most three downloads are tried.
				if (this.downloadAttempts < 2)
				{
					this.downloadAttempts++;
					if (File.Exists(Application.StartupPath + Module.bo<string>(1544098590U) + this.fileName2))
					{
						File.Delete(Application.StartupPath + Module.bp<string>(1476965135U) + this.fileName2);
					}
					this.statusGroup.Text = Module.bo<string>(292791075U);
					this.DownloadSecondFile();
				}
				else
				{
					if (File.Exists(Application.StartupPath + Module.bp<string>(1476965135U) + this.fileName2))
					{
						File.Delete(Application.StartupPath + Module.bq<string>(4210474986U) + this.fileName2);
					}
					MessageBox.Show(Module.bo<string>(1880214543U), Module.bo<string>(2356787221U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					// Resetting the counter gives a later run its two retries again.
					this.downloadAttempts = 0;
					this.progressBar.Value = 0;
					this.bytesLabel.Text = Module.bp<string>(356957266U);
					this.speedLabel.Text = Module.bq<string>(2276774881U);
					this.percentLabel.Text = Module.bo<string>(714427400U);
					this.statusGroup.Text = Module.bn<string>(2625631269U);
					this.ResetControls();
				}
				// Returning here keeps a size-mismatched file from reaching extraction.
				return;
			}
			string path2 = ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1476965135U), this.fileName2);
			string path3 = ConcatStrings(GetStartupPath(), Module.bn<string>(805625692U));
			ZipFile zipFile = OpenZipFile(path2);
			try
			{
				IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zipFile);
				try
				{
					while (MoveNextItem(enumerator))
					{
						// Only entries whose resolved path stays under path3 are extracted; the
						// rest are skipped without a message.
						if (IsInsideFolder(path3, enumerator.Current.FileName))
						{
							ExtractEntry(enumerator.Current, path3);
						}
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeObject(enumerator);
					}
				}
			}
			finally
			{
				if (zipFile != null)
				{
					DisposeObject(zipFile);
				}
			}
			// The true argument opens the log for appending, so each completed step adds a
			// timestamped line and a blank line rather than overwriting the file.
			StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.br<string>(2571692602U)), true);
			try
			{
				streamWriter.WriteLine(Module.bq<string>(2897630745U), DateTime.Now.ToShortTimeString());
				streamWriter.WriteLine("");
				streamWriter.Close();
			}
			finally
			{
				if (streamWriter != null)
				{
					((IDisposable)streamWriter).Dispose();
				}
			}
			// The chain continues only after extraction and logging have both succeeded.
			this.StartDownload12();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.ResetControls();
		}
	}

	/// <summary>
	/// Starts the ComponentCheck05 download if that box is checked; otherwise goes to
	/// StartDownload13 when ComponentCheck04 is checked, or straight to InstallUpdate.
	/// </summary>
	private void StartDownload12()
	{
		if (IsCheckBoxChecked(this.ComponentCheck05))
		{
			try
			{
				// LoadConfigFields runs before downloadUrl is read further down.
				this.LoadConfigFields(Module.bo<string>(2169182409U));
				if (StringNotEquals(GetControlText(this.statusGroup), Module.bp<string>(2545999575U)))
				{
					SetControlText(this.statusGroup, Module.bo<string>(2957593983U));
				}
				StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bp<string>(1789576703U)), true);
				try
				{
					streamWriter.WriteLine(Module.bq<string>(3353217152U), DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				finally
				{
					if (streamWriter != null)
					{
						((IDisposable)streamWriter).Dispose();
					}
				}
				// DownloadFileAsync returns at once. Progress arrives in ReportDownloadProgress4
				// and the result in OnDownloadCompleted56, and the stopwatch started here supplies
				// the elapsed time for the speed figure.
				using (this.webClient = new WebClient())
				{
					this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnDownloadCompleted56);
					this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.ReportDownloadProgress4);
					this.stopwatch.Start();
					this.webClient.DownloadFileAsync(new Uri(this.downloadUrl), Application.StartupPath + Module.bo<string>(10130171U) + this.fileName2);
				}
			}
			catch (Exception ex)
			{
				this.webClient = null;
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.ResetControls();
			}
		}
		else if (this.ComponentCheck04.Checked)
		{
			this.StartDownload13();
		}
		else
		{
			this.InstallUpdate();
		}
	}

	/// <summary>
	/// Speed is bytes received divided by 1024 and then by elapsed seconds: 512000 bytes after 2 s
	/// gives 250. The byte label divides by 1024 twice, so 5242880 bytes shows as 5.
	/// </summary>
	private void ReportDownloadProgress4(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel.Text = string.Format(Module.bq<string>(100932888U), ((double)GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(this.stopwatch).TotalSeconds).ToString(Module.bo<string>(1301405084U)));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.br<string>(3942307000U);
		this.bytesLabel.Text = string.Format(Module.br<string>(1329443479U), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(2088198914U)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(2161507952U)));
		// The latest total is kept for the completion handler's size check.
		this.totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Completion handler for StartDownload12. It runs the same steps as ApplyUpdate, but counts
	/// retries in doneCount, retries through StartDownload12, and then continues to StartDownload13
	/// or InstallUpdate depending on ComponentCheck04.
	/// </summary>
	private void OnDownloadCompleted56(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(this.stopwatch);
			SetProgressValue(this.progressBar, 0);
			if (IsDownloadCancelled(e) && !this.IsInternetAvailable())
			{
				ShowMessageBox(Module.bo<string>(1449536266U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(10130171U), this.fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(2556839469U), this.fileName2));
				}
			}
			else if (IsDownloadCancelled(e) && this.IsInternetAvailable())
			{
				ShowMessageBox(Module.bn<string>(3442852752U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(10130171U), this.fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(10130171U), this.fileName2));
				}
			}
			SetControlText(this.bytesLabel, Module.bp<string>(356957266U));
			SetControlText(this.speedLabel, Module.bn<string>(992591537U));
			SetControlText(this.percentLabel, Module.bp<string>(3154865585U));
			SetControlText(this.statusGroup, Module.bn<string>(2625631269U));
			if (IsDownloadCancelled(e))
			{
				return;
			}
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.br<string>(2556839469U), this.fileName2))) != this.totalBytes)
			{
				// doneCount allows two retries, like downloadAttempts, but is separate so the two
				// downloads do not share one retry count.
				if (this.doneCount < 2)
				{
					this.doneCount++;
					if (File.Exists(Application.StartupPath + Module.br<string>(2556839469U) + this.fileName2))
					{
						File.Delete(Application.StartupPath + Module.bp<string>(1048940598U) + this.fileName2);
					}
					this.statusGroup.Text = Module.bq<string>(3741466338U);
					this.StartDownload12();
				}
				else
				{
					if (File.Exists(Application.StartupPath + Module.bp<string>(1048940598U) + this.fileName2))
					{
						File.Delete(Application.StartupPath + Module.bp<string>(1048940598U) + this.fileName2);
					}
					MessageBox.Show(Module.br<string>(1916564329U), Module.bn<string>(2271122967U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					this.doneCount = 0;
					this.progressBar.Value = 0;
					this.bytesLabel.Text = Module.bp<string>(356957266U);
					this.speedLabel.Text = Module.bo<string>(2517493795U);
					this.percentLabel.Text = Module.bn<string>(2462748266U);
					this.statusGroup.Text = Module.bp<string>(1776605074U);
					this.ResetControls();
				}
				return;
			}
			string path2 = ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2960098521U), this.fileName2);
			string path3 = ConcatStrings(GetStartupPath(), Module.bo<string>(3446248285U));
			ZipFile zipFile = OpenZipFile(path2);
			try
			{
				IEnumerator<ZipEntry> enumerator = GetZipEntryEnumerator(zipFile);
				try
				{
					while (MoveNextItem(enumerator))
					{
						if (IsInsideFolder(path3, enumerator.Current.FileName))
						{
							ExtractEntry(enumerator.Current, path3);
						}
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeObject(enumerator);
					}
				}
			}
			finally
			{
				if (zipFile != null)
				{
					DisposeObject(zipFile);
				}
			}
			StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bn<string>(1060714316U)), true);
			try
			{
				streamWriter.WriteLine(Module.bq<string>(3649996827U), DateTime.Now.ToShortTimeString());
				streamWriter.WriteLine("");
				streamWriter.Close();
			}
			finally
			{
				if (streamWriter != null)
				{
					((IDisposable)streamWriter).Dispose();
				}
			}
			// ComponentCheck04 is read at completion time, so the choice follows the box's state
			// now rather than when the download started.
			if (this.ComponentCheck04.Checked)
			{
				this.StartDownload13();
			}
			else
			{
				this.InstallUpdate();
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.ResetControls();
		}
	}

	/// <summary>
	/// Resolves entryName against baseFolder and reports whether the result stays inside it.
	/// Entries that climb out with .. or are rooted somewhere else fail the test.
	/// </summary>
	private static bool IsInsideFolder(string baseFolder, string entryName)
	{
		string root = Path.GetFullPath(baseFolder);
		// The trailing separator stops a sibling folder with a shared prefix from matching:
		// C:\app\database\x passes a plain prefix test against C:\app\data, but not against
		// C:\app\data\.
		if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			root += Path.DirectorySeparatorChar;
		}
		// For entry ..\x.dll under C:\app\data\, the full path resolves to C:\app\x.dll, which
		// fails the prefix test below.
		string target = Path.GetFullPath(Path.Combine(root, entryName));
		// Case is ignored in the comparison, in line with how Windows treats paths.
		return target.StartsWith(root, StringComparison.OrdinalIgnoreCase);
	}
}
