/*
 * Runs up to three optional downloads in a fixed chain, each gated by a checkbox: primary, then
 * secondary, then fallback, and otherwise StartRedirectDownload. Each stage calls LoadConfigXml
 * and starts an asynchronous WebClient download of sourceUrl into a path built from the startup
 * path and targetPath. A stage's completion handler starts the next stage only when the file on
 * disk matches totalBytes, the size its progress handler recorded. The stages share the webClient,
 * stopwatch and totalBytes fields, so only one transfer is expected in flight at a time.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;
using sfi;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Starts the primary download when ComponentOption04 is checked, otherwise goes straight to
	/// DownloadSecondary. Any exception while preparing or starting clears webClient, shows the
	/// message and calls InitializeControls, which ends the chain.
	/// </summary>
	private void DownloadPrimary()
	{
		try
		{
			if (IsCheckBoxChecked(ComponentOption04))
			{
				if (AreStringsDifferent(GetControlText(statusGroup), Module.bs<string>(1988697644u)))
				{
					SetControlText(statusGroup, Module.bv<string>(3024602263u));
				}
				// The start time is logged before LoadConfigXml and the network call, so an
				// attempt is recorded even if starting it throws.
				using (StreamWriter streamWriter = CreateStreamWriter(ConcatText(GetStartupPath(), Module.bw<string>(10325059u)), true))
				{
					streamWriter.WriteLine(Module.bs<string>(2259065476u), DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				LoadConfigXml(Module.bw<string>(4072756794u));
				// The client is also stored in the webClient field, so other members of the form
				// can reach the active transfer.
				using (WebClient client = (webClient = new WebClient()))
				{
					webClient.DownloadFileCompleted += OnPrimaryCompleted;
					webClient.DownloadProgressChanged += OnPrimaryProgress;
					// The stopwatch must run before the transfer because OnPrimaryProgress divides
					// by its elapsed seconds; OnPrimaryCompleted resets it for the next stage.
					stopwatch.Start();
					webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.bu<string>(1738560034u) + targetPath);
				}
			}
			else
			{
				DownloadSecondary();
			}
		}
		catch (Exception ex)
		{
			webClient = null;
			MessageBox.Show(ex.Message);
			InitializeControls();
		}
	}

	/// <summary>
	/// Speed is bytes received / 1024 / elapsed seconds, so 512000 bytes after 2 s shows 250. Sizes
	/// are bytes / 1024 / 1024, so 5242880 bytes shows 5. The latest TotalBytesToReceive is kept in
	/// totalBytes for the size check on completion.
	/// </summary>
	private void OnPrimaryProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bs<string>(190193273u), ((double)GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(4173042220u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage + Module.bw<string>(4010623490u);
		bytesLabel.Text = string.Format(Module.bu<string>(1158725049u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(3875014911u)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bu<string>(3875014911u)));
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Ends the primary transfer: resets the stopwatch and progress, handles cancellation, checks
	/// the file size, then retries, gives up, or logs success and moves on to DownloadSecondary.
	/// </summary>
	private void OnPrimaryCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			// On cancellation, IsInternetAvailable picks which message to show, and in both cases
			// the partial file is deleted if present; the labels below are still reset before
			// returning.
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessage(Module.bv<string>(1441282047u));
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3051492612u), targetPath)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1738560034u), targetPath));
					}
				}
				else if (IsInternetAvailable())
				{
					ShowMessage(Module.bw<string>(3444269899u));
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1062693313u), targetPath)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3051492612u), targetPath));
					}
				}
			}
			SetControlText(bytesLabel, Module.bu<string>(542910478u));
			SetControlText(speedLabel, Module.bs<string>(3939600832u));
			SetControlText(percentLabel, Module.bv<string>(3087092840u));
			SetControlText(statusGroup, Module.bs<string>(283604494u));
			// A cancelled download stops the chain here, with no size check, retry or next stage.
			if (IsCancelled(e))
			{
				return;
			}
			// A length different from totalBytes counts as a failed download; the check depends on
			// the last progress event of this transfer having set totalBytes.
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1062693313u), targetPath))) != totalBytes)
			{
				// ContrastValue counts primary retries. Starting from 0, mismatches take it to 1
				// and then 2, each time deleting the file and calling DownloadPrimary again; a
				// mismatch seen at 2 shows an error, resets the counter and display and stops the
				// chain, giving three attempts in all.
				if (ContrastValue >= 2)
				{
					MessageBox.Show(Module.bt<string>(3204460088u), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					ContrastValue = 0;
					progressBar.Value = 0;
					bytesLabel.Text = Module.bs<string>(2743228669u);
					speedLabel.Text = Module.bt<string>(2046252179u);
					percentLabel.Text = Module.bu<string>(2562652918u);
					statusGroup.Text = Module.bu<string>(4289903683u);
					InitializeControls();
				}
				else
				{
					ContrastValue++;
					if (File.Exists(Application.StartupPath + Module.bs<string>(1062693313u) + targetPath))
					{
						File.Delete(Application.StartupPath + Module.bu<string>(1738560034u) + targetPath);
					}
					statusGroup.Text = Module.bv<string>(3369898631u);
					DownloadPrimary();
				}
				return;
			}
			// Only a download whose size matched reaches this point; the finish time and a blank
			// line are logged before the next stage.
			using (StreamWriter streamWriter = CreateStreamWriter(ConcatText(GetStartupPath(), Module.bt<string>(2520970272u)), true))
			{
				streamWriter.WriteLine(Module.bt<string>(739803737u), DateTime.Now.ToShortTimeString());
				streamWriter.WriteLine("");
				streamWriter.Close();
			}
			DownloadSecondary();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
			InitializeControls();
		}
	}

	/// <summary>
	/// Secondary stage, gated by ComponentOption02, otherwise DownloadFallback. Here the try sits
	/// inside the checkbox test, so an exception from the test itself is not caught in this method.
	/// </summary>
	private void DownloadSecondary()
	{
		if (IsCheckBoxChecked(ComponentOption02))
		{
			try
			{
				if (AreStringsDifferent(GetControlText(statusGroup), Module.bt<string>(199370912u)))
				{
					SetControlText(statusGroup, Module.bs<string>(4051211684u));
				}
				using (StreamWriter streamWriter = CreateStreamWriter(ConcatText(GetStartupPath(), Module.bu<string>(2680786520u)), true))
				{
					streamWriter.WriteLine(Module.bw<string>(794944285u), DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				// Environment.Is64BitOperatingSystem chooses between two LoadConfigXml arguments
				// and two destination prefixes; the handlers are the same in both branches.
				if (Environment.Is64BitOperatingSystem)
				{
					LoadConfigXml(Module.bt<string>(3178839833u));
					using (WebClient client = (webClient = new WebClient()))
					{
						webClient.DownloadFileCompleted += OnSecondaryCompleted;
						webClient.DownloadProgressChanged += OnSecondaryProgress;
						stopwatch.Start();
						webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.bv<string>(3834062485u) + targetPath);
					}
				}
				else
				{
					LoadConfigXml(Module.bs<string>(3867896910u));
					using (WebClient client = (webClient = new WebClient()))
					{
						webClient.DownloadFileCompleted += OnSecondaryCompleted;
						webClient.DownloadProgressChanged += OnSecondaryProgress;
						stopwatch.Start();
						webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.bs<string>(407056814u) + targetPath);
					}
				}
			}
			catch (Exception ex)
			{
				webClient = null;
				MessageBox.Show(ex.Message);
				InitializeControls();
			}
		}
		else
		{
			DownloadFallback();
		}
	}

	private void OnSecondaryProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel.Text = string.Format(Module.bu<string>(3213417402u), ((double)GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bs<string>(1934975668u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage + Module.bt<string>(1135621673u);
		bytesLabel.Text = string.Format(Module.bu<string>(1158725049u), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bt<string>(421087313u)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bs<string>(4049677594u)));
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Follows the same steps as OnPrimaryCompleted for the secondary stage, with SaturationValue
	/// as its retry counter and the same three-attempt limit, retrying through DownloadSecondary
	/// and continuing with DownloadFallback on success.
	/// </summary>
	private void OnSecondaryCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			SetProgressValue(progressBar, 0);
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessage(Module.bw<string>(1770887436u));
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(407056814u), targetPath)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3908541950u), targetPath));
					}
				}
				else if (IsInternetAvailable())
				{
					ShowMessage(Module.bu<string>(4141330352u));
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(407056814u), targetPath)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3908541950u), targetPath));
					}
				}
			}
			SetControlText(bytesLabel, Module.bs<string>(2743228669u));
			SetControlText(speedLabel, Module.bt<string>(2046252179u));
			SetControlText(percentLabel, Module.bt<string>(1241430882u));
			SetControlText(statusGroup, Module.bv<string>(1932182709u));
			if (IsCancelled(e))
			{
				return;
			}
			if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2545542477u), targetPath))) != totalBytes)
			{
				if (SaturationValue >= 2)
				{
					MessageBox.Show(Module.bs<string>(2142630551u), Module.bu<string>(2446970154u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					SaturationValue = 0;
					progressBar.Value = 0;
					bytesLabel.Text = Module.bw<string>(1266035449u);
					speedLabel.Text = Module.bv<string>(4096091595u);
					percentLabel.Text = Module.bw<string>(4170348049u);
					statusGroup.Text = Module.bs<string>(283604494u);
					InitializeControls();
				}
				else
				{
					SaturationValue++;
					if (File.Exists(Application.StartupPath + Module.bw<string>(3908541950u) + targetPath))
					{
						File.Delete(Application.StartupPath + Module.bs<string>(407056814u) + targetPath);
					}
					statusGroup.Text = Module.bw<string>(3298016195u);
					DownloadSecondary();
				}
				return;
			}
			using (StreamWriter streamWriter = CreateStreamWriter(ConcatText(GetStartupPath(), Module.bu<string>(2680786520u)), true))
			{
				streamWriter.WriteLine(Module.bt<string>(3079502963u), DateTime.Now.ToShortTimeString());
				streamWriter.WriteLine("");
				streamWriter.Close();
			}
			DownloadFallback();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message);
			InitializeControls();
		}
	}

	/// <summary>
	/// Fallback stage, gated by ComponentOption01, otherwise StartRedirectDownload. LoadConfigXml
	/// runs before the status update here, and completion goes to ProcessCompletion and progress to
	/// ShowDirectProgress.
	/// </summary>
	private void DownloadFallback()
	{
		if (IsCheckBoxChecked(ComponentOption01))
		{
			try
			{
				LoadConfigXml(Module.bt<string>(1538152695u));
				if (AreStringsDifferent(GetControlText(statusGroup), Module.bu<string>(748099772u)))
				{
					SetControlText(statusGroup, Module.bu<string>(240615451u));
				}
				WebClient client = (webClient = CreateWebClient());
				// The try/finally disposes the client once the asynchronous start returns,
				// matching the using blocks of the other stages.
				try
				{
					AddDownloadFileCompletedHandler(webClient, ProcessCompletion);
					AddDownloadProgressHandler(webClient, ShowDirectProgress);
					StartStopwatch(stopwatch);
					DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bu<string>(681680457u), targetPath));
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
				webClient = null;
				ShowMessage(GetExceptionMessage(ex));
				InitializeControls();
			}
		}
		else
		{
			StartRedirectDownload();
		}
	}
}
