/*
 * Runs a chain of two optional downloads into folders under the application's startup directory,
 * driven by IncludeScriptsCheck and IncludeVideosCheck. StartDownload9 starts the first stage or
 * skips straight to StartSecondaryDownload, which does the same for the second stage and otherwise
 * calls BeginUpdate. Each stage writes a timestamped line to a file under the startup path, calls
 * LoadSettingsFromXml, and starts an asynchronous WebClient download whose handlers share
 * speedLabel2, sizeLabel, percentLabel2, progressBar2, stopwatch and totalBytes. On completion,
 * the file's length on disk is compared with totalBytes: a mismatch deletes the file and restarts
 * the same stage at most twice, and a match moves on to the next step.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using System.IO;

public partial class DownloadForm : Form
{
	void StartDownload9()
	{
		try
		{
			// When unticked, the first stage is skipped entirely but the chain still continues, so
			// the second stage and BeginUpdate can run.
			if (GetCheckBoxChecked(IncludeScriptsCheck))
			{
				if (StringsDiffer(GetControlText(statusGroup), Module.bv<string>(1547179486u)))
				{
					SetControlText(statusGroup, Module.bw<string>(88046114u));
				}
				// Every start of this stage writes one timestamped line here, so each retry adds
				// its own entry.
				StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bt<string>(807793766u)), true);
				try
				{
					streamWriter.WriteLine(Module.bs<string>(192869537u), DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				finally
				{
					if (streamWriter != null)
					{
						((IDisposable)streamWriter).Dispose();
					}
				}
				// LoadSettingsFromXml is called with a stage-specific argument before downloadUrl
				// is read two lines below.
				LoadSettingsFromXml(Module.bt<string>(2952091055u));
				// The client is also stored in the webClient field, and the catch below sets that
				// field back to null when starting fails.
				WebClient client = (webClient = new WebClient());
				try
				{
					webClient.DownloadFileCompleted += OnPrimaryDownloadCompleted;
					webClient.DownloadProgressChanged += OnPrimaryProgressChanged;
					// The stopwatch drives the KB/s figure in the progress handler, and the
					// completion handler resets it so a retry or the next stage starts timing from
					// zero.
					stopwatch.Start();
					// GetDownloadTargetPath throws if the path escapes the startup directory, and
					// that exception lands in the catch below like any other start failure.
					webClient.DownloadFileAsync(new Uri(downloadUrl), GetDownloadTargetPath(Module.bv<string>(2689943577u)));
				}
				finally
				{
					if (client != null)
					{
						((IDisposable)client).Dispose();
					}
				}
			}
			else
			{
				StartSecondaryDownload();
			}
		}
		catch (Exception ex)
		{
			// A failure here shows the message and calls RefreshControlStates, and it ends the
			// chain: no later stage or BeginUpdate runs.
			webClient = null;
			MessageBox.Show(ex.Message, Module.bv<string>(65727u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			RefreshControlStates();
		}
	}

	/// <summary>
	/// Speed is bytes received / 1024 / elapsed seconds, so 2,097,152 bytes after 4 s shows 512.
	/// Sizes are bytes / 1024 / 1024, so 5,242,880 becomes 5 MB. totalBytes is overwritten on every
	/// event, so the completion handler checks the file against the last reported total.
	/// </summary>
	void OnPrimaryProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.bv<string>(3050085641u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bv<string>(990786988u)));
		progressBar2.Value = e.ProgressPercentage;
		totalBytes = e.TotalBytesToReceive;
		sizeLabel.Text = string.Format(Module.bv<string>(3414419902u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bv<string>(749163905u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bw<string>(975062149u)));
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bt<string>(2210687370u);
	}

	void OnPrimaryDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			SetProgressBarValue(progressBar2, 0);
			// For a cancelled download, CanReachInternet picks the message. An unreachable network
			// gets the error icon, otherwise the information icon is used, and the partial file
			// check and delete follow in both cases.
			if (IsAsyncCancelled(e))
			{
				if (!CanReachInternet())
				{
					ShowMessage(Module.bu<string>(1392605816u), Module.bv<string>(65727u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3282590493u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(2689943577u), fileName));
					}
				}
				else if (CanReachInternet())
				{
					ShowMessage(Module.bv<string>(3242045647u), Module.bv<string>(65727u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(379937254u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1029076922u), fileName));
					}
				}
			}
			SetControlText(sizeLabel, Module.bw<string>(3136968198u));
			SetControlText(speedLabel2, Module.bw<string>(3638864962u));
			SetControlText(percentLabel2, Module.bw<string>(251061805u));
			SetControlText(statusGroup, Module.bv<string>(2545954556u));
			// After the labels are reset, a cancelled download returns here with no retry and no
			// move to the next stage.
			if (IsAsyncCancelled(e))
			{
				return;
			}
			// A file whose length differs from totalBytes counts as incomplete. RetryCount goes 0,
			// 1, 2 over two restarts, three attempts in all, and on the third mismatch the else
			// branch shows an error and resets the counter and UI.
			if (GetFileSize(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3282590493u), fileName))) != totalBytes)
			{
				if (RetryCount < 2)
				{
					RetryCount++;
					if (File.Exists((Application.StartupPath + Module.bw<string>(3282590493u)) + fileName))
					{
						File.Delete((Application.StartupPath + Module.bw<string>(3282590493u)) + fileName);
					}
					statusGroup.Text = Module.bw<string>(3035990460u);
					// StartDownload9 runs again from the top, creating a fresh WebClient and
					// writing another start entry.
					StartDownload9();
				}
				else
				{
					if (File.Exists((Application.StartupPath + Module.bw<string>(3282590493u)) + fileName))
					{
						File.Delete((Application.StartupPath + Module.bs<string>(1029076922u)) + fileName);
					}
					MessageBox.Show(Module.bt<string>(2059748384u), Module.bu<string>(1940329112u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					RetryCount = 0;
					progressBar2.Value = 0;
					sizeLabel.Text = Module.bs<string>(360872741u);
					speedLabel2.Text = Module.bw<string>(3638864962u);
					percentLabel2.Text = Module.bw<string>(251061805u);
					statusGroup.Text = Module.bv<string>(2545954556u);
					RefreshControlStates();
				}
				return;
			}
			// On the success path, the finish time and a second line are written before handing
			// over to the second stage.
			StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bt<string>(807793766u)), true);
			try
			{
				streamWriter.WriteLine(Module.bu<string>(3304167161u), DateTime.Now.ToShortTimeString());
				streamWriter.WriteLine(Module.bv<string>(65727u));
				streamWriter.Close();
			}
			finally
			{
				if (streamWriter != null)
				{
					((IDisposable)streamWriter).Dispose();
				}
			}
			StartSecondaryDownload();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, Module.bv<string>(65727u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			RefreshControlStates();
		}
	}

	/// <summary>
	/// Does the same as StartDownload9 for the second stage. Environment.Is64BitOperatingSystem
	/// chooses the settings argument and target folder, and success leads to BeginUpdate instead of
	/// another download.
	/// </summary>
	void StartSecondaryDownload()
	{
		if (GetCheckBoxChecked(IncludeVideosCheck))
		{
			try
			{
				if (StringsDiffer(GetControlText(statusGroup), Module.bt<string>(2455460324u)))
				{
					SetControlText(statusGroup, Module.bv<string>(638439932u));
				}
				StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bu<string>(3129149149u)), true);
				try
				{
					streamWriter.WriteLine(Module.bv<string>(1463738041u), DateTime.Now.ToShortTimeString());
					streamWriter.Close();
				}
				finally
				{
					if (streamWriter != null)
					{
						((IDisposable)streamWriter).Dispose();
					}
				}
				// Both branches are the same except for the LoadSettingsFromXml argument and the
				// folder passed to GetDownloadTargetPath.
				if (Environment.Is64BitOperatingSystem)
				{
					LoadSettingsFromXml(Module.bw<string>(3392223067u));
					WebClient client = (webClient = new WebClient());
					try
					{
						webClient.DownloadFileCompleted += OnSecondaryDownloadCompleted;
						webClient.DownloadProgressChanged += OnSecondaryProgressChanged;
						stopwatch.Start();
						webClient.DownloadFileAsync(new Uri(downloadUrl), GetDownloadTargetPath(Module.bs<string>(1702755047u)));
					}
					finally
					{
						if (client != null)
						{
							((IDisposable)client).Dispose();
						}
					}
				}
				else
				{
					LoadSettingsFromXml(Module.bu<string>(2211233900u));
					WebClient client = (webClient = new WebClient());
					try
					{
						webClient.DownloadFileCompleted += OnSecondaryDownloadCompleted;
						webClient.DownloadProgressChanged += OnSecondaryProgressChanged;
						stopwatch.Start();
						webClient.DownloadFileAsync(new Uri(downloadUrl), GetDownloadTargetPath(Module.bt<string>(2817125438u)));
					}
					finally
					{
						if (client != null)
						{
							((IDisposable)client).Dispose();
						}
					}
				}
			}
			catch (Exception ex)
			{
				// As in the first stage, a start failure clears webClient, resets controls, and
				// stops the chain before BeginUpdate.
				webClient = null;
				MessageBox.Show(ex.Message, Module.bv<string>(65727u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				RefreshControlStates();
			}
		}
		else
		{
			BeginUpdate();
		}
	}

	/// <summary>
	/// Builds startup path + folder + fileName and refuses any result whose full path lies outside
	/// the startup directory. A trailing separator is added to basePath so a sibling such as
	/// C:\AppX cannot pass a prefix test against C:\App. An empty startup path falls back to ".",
	/// the current directory, and the check ignores case.
	/// </summary>
	private string GetDownloadTargetPath(string folder)
	{
		string target = (Application.StartupPath + folder) + fileName;
		string basePath = Path.GetFullPath(string.IsNullOrEmpty(Application.StartupPath) ? "." : Application.StartupPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		if (!Path.GetFullPath(target).StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
		{
			throw new UnauthorizedAccessException();
		}
		return target;
	}

	/// <summary>
	/// Same calculations as OnPrimaryProgressChanged, feeding the same shared labels and
	/// totalBytes, since only one stage downloads at a time.
	/// </summary>
	void OnSecondaryProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.bw<string>(4266235917u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(2399409939u)));
		progressBar2.Value = e.ProgressPercentage;
		sizeLabel.Text = string.Format(Module.bt<string>(838233146u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(2946098334u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bu<string>(2946098334u)));
		totalBytes = e.TotalBytesToReceive;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bw<string>(3909989356u);
	}

	/// <summary>
	/// Completion handler for the second stage, following the cancel, size-check and retry steps of
	/// OnPrimaryDownloadCompleted.
	/// </summary>
	void OnSecondaryDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			SetProgressBarValue(progressBar2, 0);
			if (IsAsyncCancelled(e))
			{
				if (!CanReachInternet())
				{
					ShowMessage(Module.bv<string>(327371559u), Module.bv<string>(65727u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1702755047u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(984487610u), fileName));
					}
				}
				else if (CanReachInternet())
				{
					ShowMessage(Module.bs<string>(2388735608u), Module.bv<string>(65727u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1702755047u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1702755047u), fileName));
					}
				}
			}
			SetControlText(sizeLabel, Module.bs<string>(360872741u));
			SetControlText(speedLabel2, Module.bu<string>(478830171u));
			SetControlText(percentLabel2, Module.bt<string>(1729317903u));
			SetControlText(statusGroup, Module.bv<string>(2545954556u));
			if (IsAsyncCancelled(e))
			{
				return;
			}
			if (GetFileSize(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2817125438u), fileName))) != totalBytes)
			{
				// DownloadIndex acts as this stage's retry counter, separate from RetryCount, so
				// the second stage also gets two restarts whatever the first stage used.
				if (DownloadIndex < 2)
				{
					DownloadIndex++;
					if (File.Exists((Application.StartupPath + Module.bt<string>(2817125438u)) + fileName))
					{
						File.Delete((Application.StartupPath + Module.bs<string>(1702755047u)) + fileName);
					}
					statusGroup.Text = Module.bw<string>(506316674u);
					StartSecondaryDownload();
				}
				else
				{
					if (File.Exists((Application.StartupPath + Module.bw<string>(3416719520u)) + fileName))
					{
						File.Delete((Application.StartupPath + Module.bu<string>(929188261u)) + fileName);
					}
					MessageBox.Show(Module.bt<string>(2059748384u), Module.bs<string>(3446774688u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					// Resetting DownloadIndex to 0 lets a later run of this stage start with its
					// full two restarts.
					DownloadIndex = 0;
					progressBar2.Value = 0;
					sizeLabel.Text = Module.bs<string>(360872741u);
					speedLabel2.Text = Module.bv<string>(2992627556u);
					percentLabel2.Text = Module.bw<string>(251061805u);
					statusGroup.Text = Module.bw<string>(2138935258u);
					RefreshControlStates();
				}
				return;
			}
			StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bv<string>(3336076898u)), true);
			try
			{
				streamWriter.WriteLine(Module.bv<string>(255819088u), DateTime.Now.ToShortTimeString());
				streamWriter.WriteLine(Module.bv<string>(65727u));
				streamWriter.Close();
			}
			finally
			{
				if (streamWriter != null)
				{
					((IDisposable)streamWriter).Dispose();
				}
			}
			// Reached only after a download whose size matches, BeginUpdate is the last step of
			// the chain.
			BeginUpdate();
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, Module.bv<string>(65727u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			RefreshControlStates();
		}
	}
}
