/*
 * Runs a chain of downloads through WebClient and shows the speed, percent and megabytes of each
 * one while it runs. StartDownload10 fetches the first item when ComponentCheck03 is ticked;
 * otherwise it goes straight to StartDownloadByArchitecture. That method fetches a 64-bit or
 * 32-bit variant when ComponentCheck02 is ticked, and otherwise goes on to StartDownload11. Each
 * completion handler compares the saved file's length with the size its progress handler last
 * stored in the shared totalBytes field. A match writes a timestamped log line and starts the next
 * step; a mismatch deletes the file and retries, and after two retries the chain stops with a
 * message and ResetControls.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Size last reported by TotalBytesToReceive for the running download. Both progress handlers
	/// write it, and both completion handlers read it to judge whether the saved file is complete.
	/// </summary>
	private long totalBytes;

	/// <summary>
	/// Client of the download in progress; set to null when starting a download throws.
	/// </summary>
	private WebClient webClient;

	/// <summary>
	/// Retries used by the StartDownload10 step; it is set back to zero when that step gives up.
	/// </summary>
	private int errorCount;

	/// <summary>
	/// Retry count for the StartDownloadByArchitecture step, kept the same way as errorCount.
	/// </summary>
	private int failureCount2;

	private CheckBox ComponentCheck02;

	private CheckBox ComponentCheck03;

	private ProgressBar progressBar;

	private GroupBox statusGroup;

	private Label percentLabel;

	private Label bytesLabel;

	private Label speedLabel;

	/// <summary>
	/// Timed across a download so the progress handlers can divide bytes received by elapsed
	/// seconds.
	/// </summary>
	private Stopwatch stopwatch;

	private string downloadUrl;

	private string fileName;

	/// <summary>
	/// First step of the chain. Any exception while logging or starting shows its message, clears
	/// webClient and calls ResetControls, so later steps are not reached.
	/// </summary>
	private void StartDownload10()
	{
		try
		{
			// When unticked, this step is skipped and control passes to the next one.
			if (IsCheckBoxChecked(ComponentCheck03))
			{
				if (StringNotEquals(GetControlText(statusGroup), Module.bp<string>(2352680955u)))
				{
					SetControlText(statusGroup, Module.br<string>(2234098740u));
				}
				StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bn<string>(1060714316u)), true);
				try
				{
					streamWriter.WriteLine(Module.bn<string>(817133406u), DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				finally
				{
					if (streamWriter != null)
					{
						((IDisposable)streamWriter).Dispose();
					}
				}
				// downloadUrl and fileName are read right after this call and are not assigned
				// anywhere in this code.
				LoadConfigFields(Module.bo<string>(831366986u));
				webClient = new WebClient();
				try
				{
					webClient.DownloadFileCompleted += HandleDownloadCompleted4;
					webClient.DownloadProgressChanged += UpdateProgressDisplay;
					stopwatch.Start();
					// Returns at once; HandleDownloadCompleted4 later decides whether to chain on
					// or retry.
					webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.bo<string>(4060884125u) + fileName);
				}
				finally
				{
					if (webClient != null)
					{
						((IDisposable)webClient).Dispose();
					}
				}
			}
			else
			{
				StartDownloadByArchitecture();
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControls();
		}
	}

	private void UpdateProgressDisplay(object sender, DownloadProgressChangedEventArgs e)
	{
		// Bytes received are divided by 1024 and by elapsed seconds: 2,097,152 bytes after 4
		// seconds gives 512.
		speedLabel.Text = string.Format(Module.bn<string>(3960945674u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bp<string>(3671370869u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage + Module.bn<string>(2386625858u);
		// Both figures are divided twice by 1024, so 5,242,880 bytes shows as 5.
		bytesLabel.Text = string.Format(Module.bo<string>(381578737u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553u)));
		// Stored on every update, so the completion handler sees the final expected size.
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// For a cancelled download, shows one of two messages depending on whether the internet is
	/// reachable and deletes any partial file. Only a download that was not cancelled reaches the
	/// size check, and that includes one that ended with an error.
	/// </summary>
	private void HandleDownloadCompleted4(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// Stopwatch.Start resumes rather than restarts, so the speed shown for a retry or for
			// the next step depends on this call coming first.
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			if (IsDownloadCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bn<string>(3068303400u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(2950553264u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(2251286495u), fileName));
				}
			}
			else if (IsDownloadCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox(Module.bp<string>(886434179u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(4060884125u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(3682973291u), fileName));
				}
			}
			// Runs whether or not the download was cancelled, returning the labels and group
			// caption to their idle text.
			SetControlText(bytesLabel, Module.bn<string>(3327349861u));
			SetControlText(speedLabel, Module.br<string>(269765845u));
			SetControlText(percentLabel, Module.bp<string>(3154865585u));
			SetControlText(statusGroup, Module.bp<string>(1776605074u));
			if (!IsDownloadCancelled(e))
			{
				// If the server reported no size, TotalBytesToReceive is -1. No file length can
				// match it, so the step falls through to a retry.
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2112365711u), fileName))) == totalBytes)
				{
					StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bp<string>(1789576703u)), true);
					try
					{
						streamWriter.WriteLine(Module.bn<string>(3207973088u), DateTime.Now.ToShortTimeString());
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
					StartDownloadByArchitecture();
				}
				else if (errorCount < 2)
				{
					// The first mismatch takes the count from 0 to 1 and the second from 1 to 2.
					// The download therefore runs at most three times before the else branch gives
					// up.
					errorCount++;
					if (File.Exists(Application.StartupPath + Module.bn<string>(2112365711u) + fileName))
					{
						File.Delete(Application.StartupPath + Module.bp<string>(2950553264u) + fileName);
					}
					statusGroup.Text = Module.bo<string>(1049669626u);
					StartDownload10();
				}
				else
				{
					if (File.Exists(Application.StartupPath + Module.br<string>(3682973291u) + fileName))
					{
						File.Delete(Application.StartupPath + Module.bo<string>(4060884125u) + fileName);
					}
					MessageBox.Show(Module.bq<string>(1603812165u), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					// Cleared so that a later run of the chain starts with its full two retries.
					errorCount = 0;
					progressBar.Value = 0;
					bytesLabel.Text = Module.bq<string>(4008373805u);
					speedLabel.Text = Module.bn<string>(992591537u);
					percentLabel.Text = Module.bp<string>(3154865585u);
					statusGroup.Text = Module.bp<string>(1776605074u);
					ResetControls();
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControls();
		}
	}

	/// <summary>
	/// Second step of the chain. It is reached from StartDownload10 when that step's box is
	/// unticked, or after that step's file passes the size check.
	/// </summary>
	private void StartDownloadByArchitecture()
	{
		if (IsCheckBoxChecked(ComponentCheck02))
		{
			try
			{
				if (StringNotEquals(GetControlText(statusGroup), Module.bo<string>(1645955412u)))
				{
					SetControlText(statusGroup, Module.bq<string>(109474516u));
				}
				StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.br<string>(2571692602u)), true);
				try
				{
					streamWriter.WriteLine(Module.bn<string>(614168303u), DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				finally
				{
					if (streamWriter != null)
					{
						((IDisposable)streamWriter).Dispose();
					}
				}
				// OS bitness picks which configuration is loaded. The return at the end of this
				// block keeps a 64-bit system from also running the 32-bit branch.
				if (Environment.Is64BitOperatingSystem)
				{
					LoadConfigFields(Module.bo<string>(3402747447u));
					webClient = new WebClient();
					try
					{
						webClient.DownloadFileCompleted += HandleFallbackCompleted;
						webClient.DownloadProgressChanged += UpdateFallbackProgress;
						stopwatch.Start();
						webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.bn<string>(873214764u) + fileName);
					}
					finally
					{
						if (webClient != null)
						{
							((IDisposable)webClient).Dispose();
						}
					}
					return;
				}
				// Reached only on a 32-bit operating system; it loads a different configuration
				// but uses the same handlers.
				LoadConfigFields(Module.br<string>(1487961029u));
				webClient = new WebClient();
				try
				{
					webClient.DownloadFileCompleted += HandleFallbackCompleted;
					webClient.DownloadProgressChanged += UpdateFallbackProgress;
					stopwatch.Start();
					webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.br<string>(1073158938u) + fileName);
				}
				finally
				{
					if (webClient != null)
					{
						((IDisposable)webClient).Dispose();
					}
				}
			}
			catch (Exception ex)
			{
				// An exception here ends the chain with ResetControls, so StartDownload11 is not
				// reached.
				webClient = null;
				MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControls();
			}
		}
		else
		{
			// When unticked, this step is skipped and control passes to StartDownload11.
			StartDownload11();
		}
	}

	/// <summary>
	/// Same calculations as UpdateProgressDisplay; it feeds totalBytes to HandleFallbackCompleted.
	/// </summary>
	private void UpdateFallbackProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bq<string>(100932888u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bo<string>(1301405084u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage + Module.bn<string>(2386625858u);
		bytesLabel.Text = string.Format(Module.br<string>(1329443479u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(2088198914u)));
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Completion handler for StartDownloadByArchitecture. It keeps the same cancel, size-check and
	/// retry rules as HandleDownloadCompleted4, with failureCount2 as its counter.
	/// </summary>
	private void HandleFallbackCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			if (IsDownloadCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bo<string>(1449536266u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(880148718u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(2729559578u), fileName));
				}
			}
			else if (IsDownloadCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox(Module.bq<string>(134962902u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(880148718u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(880148718u), fileName));
				}
			}
			SetControlText(bytesLabel, Module.br<string>(2422875169u));
			SetControlText(speedLabel, Module.bq<string>(2276774881u));
			SetControlText(percentLabel, Module.bp<string>(3154865585u));
			SetControlText(statusGroup, Module.br<string>(738221537u));
			if (!IsDownloadCancelled(e))
			{
				if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(2729559578u), fileName))) == totalBytes)
				{
					StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bo<string>(1956540622u)), true);
					try
					{
						streamWriter.WriteLine(Module.bo<string>(168177032u), DateTime.Now.ToShortTimeString());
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
					// A complete file passes control to StartDownload11.
					StartDownload11();
				}
				else if (failureCount2 < 2)
				{
					// Allows two retries. Each retry re-enters StartDownloadByArchitecture, which
					// reads the checkbox and the OS bitness again.
					failureCount2++;
					if (File.Exists(Application.StartupPath + Module.br<string>(1073158938u) + fileName))
					{
						File.Delete(Application.StartupPath + Module.bn<string>(873214764u) + fileName);
					}
					statusGroup.Text = Module.bp<string>(3954577805u);
					StartDownloadByArchitecture();
				}
				else
				{
					if (File.Exists(Application.StartupPath + Module.bq<string>(2729559578u) + fileName))
					{
						File.Delete(Application.StartupPath + Module.bo<string>(880148718u) + fileName);
					}
					MessageBox.Show(Module.br<string>(1916564329u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					failureCount2 = 0;
					progressBar.Value = 0;
					bytesLabel.Text = Module.bn<string>(3327349861u);
					speedLabel.Text = Module.br<string>(269765845u);
					percentLabel.Text = Module.bp<string>(3154865585u);
					statusGroup.Text = Module.bo<string>(1333470407u);
					ResetControls();
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControls();
		}
	}
}
