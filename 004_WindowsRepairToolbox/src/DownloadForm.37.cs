/*
 * Runs a download-then-install flow on a Windows Forms window and reacts to each stage of it.
 * HandleStartClick4 checks preconditions, asks the user where needed, compares a remote size with
 * a local file, and then starts an asynchronous WebClient download. OnDownloadProgressChanged42
 * updates the speed, percent and size labels while the download runs, and stores the expected byte
 * count in totalBytes. OnDownloadCompleted37 checks the saved file's length against totalBytes,
 * retries up to twice, and then loads settings and launches an executable. When isBusy2 is set,
 * most outcomes click ImportButton or DeleteButton instead of showing a dialog, and they add a
 * line to logText.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Clears webClient, resets the stopwatch and progress bar, and re-enables abs before anything
	/// else, so every path below starts from an idle interface. A cancelled transfer gets a
	/// different message depending on whether the internet can be reached, and its partial file is
	/// removed.
	/// </summary>
	private void OnDownloadCompleted37(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.webClient = null;
			ResetStopwatch(this.stopwatch);
			SetProgressBarValue(this.progressBar2, 0);
			SetControlEnabled(this.abs, true);
			if (IsAsyncCancelled(e) && !this.CanReachInternet())
			{
				ShowMessage(Module.bt<string>(3871728321U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662U), this.fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662U), this.fileName));
				}
				if (this.isBusy2)
				{
					this.ResetInterface();
				}
			}
			else if (IsAsyncCancelled(e) && this.CanReachInternet())
			{
				ShowMessage(Module.bs<string>(2388735608U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662U), this.fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(4204197964U), this.fileName));
				}
				if (this.isBusy2)
				{
					this.ResetInterface();
				}
			}
			SetControlText(this.sizeLabel, Module.bt<string>(2800523112U));
			SetControlText(this.speedLabel2, Module.bw<string>(3638864962U));
			SetControlText(this.percentLabel2, Module.bv<string>(3663837993U));
			if (this.isBusy2)
			{
				SetControlText(this.statusGroup, Module.bs<string>(459547238U));
			}
			else
			{
				SetControlText(this.statusGroup, Module.bw<string>(2138935258U));
			}
			// A cancelled transfer stops here, once the labels are reset, so it never reaches the
			// size check or the launch.
			if (IsAsyncCancelled(e))
			{
				return;
			}
			// totalBytes comes from the last progress event, so the saved file must match the size
			// the server reported. For example, 10,485,760 bytes on disk against a reported
			// 10,485,760 goes on to the launch, while any difference counts as a failed download.
			if (GetFileSize(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662U), this.fileName))) != this.totalBytes)
			{
				// retryCount47 goes 0→1 and then 1→2, giving two automatic retries. A third
				// mismatch falls through to the failure path, which resets the counter to 0.
				if (this.retryCount47 < 2)
				{
					this.retryCount47++;
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1024483665U), this.fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662U), this.fileName));
					}
					SetControlText(this.statusGroup, Module.bv<string>(1300359731U));
					// abs is enabled only for the programmatic click that restarts the download,
					// then disabled again, so the user cannot click it while the retry runs.
					SetControlEnabled(this.abs, true);
					ClickButton(this.abs);
					SetControlEnabled(this.abs, false);
					return;
				}
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1024483665U), this.fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1854055662U), this.fileName));
				}
				if (this.isBusy2)
				{
					SetControlEnabled(this.abs, true);
					SetControlText(this.statusGroup, Module.bs<string>(459547238U));
					this.logText = ConcatThreeStrings(this.logText, Module.bt<string>(2856287068U), GetNewLine());
					ClickButton(this.ImportButton);
				}
				ShowMessage(Module.bu<string>(2398818567U), Module.bu<string>(1940329112U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.retryCount47 = 0;
				SetProgressBarValue(this.progressBar2, 0);
				SetControlEnabled(this.abs, true);
				SetControlText(this.sizeLabel, Module.bv<string>(1842166688U));
				SetControlText(this.speedLabel2, Module.bt<string>(2239868836U));
				SetControlText(this.percentLabel2, Module.bv<string>(3663837993U));
				if (this.isBusy2)
				{
					SetControlText(this.statusGroup, Module.bs<string>(459547238U));
				}
				else
				{
					SetControlText(this.statusGroup, Module.bv<string>(2545954556U));
				}
				return;
			}
			// The operating system's bitness decides which settings key is loaded and which
			// executable is launched with the downloaded file name.
			if (Is64BitOs())
			{
				this.LoadSettingsFromXml(Module.bu<string>(566092772U));
				// In busy mode the flow goes on through ImportButton and does not launch the
				// executable here.
				if (this.isBusy2)
				{
					ClickButton(this.ImportButton);
					return;
				}
				this.LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bw<string>(2852826665U)), this.fileName);
			}
			else
			{
				this.LoadSettingsFromXml(Module.bv<string>(571691209U));
				if (this.isBusy2)
				{
					ClickButton(this.ImportButton);
					return;
				}
				this.LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bs<string>(3000835134U)), this.fileName);
			}
		}
		catch (Exception ex)
		{
			// Any exception ends the attempt. Busy mode hands control to ImportButton without a
			// dialog, and interactive mode shows the exception text and resets the counter and
			// labels.
			this.webClient = null;
			if (this.isBusy2)
			{
				SetControlEnabled(this.abs, true);
				this.logText = ConcatThreeStrings(this.logText, Module.bt<string>(2856287068U), GetNewLine());
				ClickButton(this.ImportButton);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.retryCount47 = 0;
				SetProgressBarValue(this.progressBar2, 0);
				SetControlEnabled(this.abs, true);
				SetControlText(this.sizeLabel, Module.bw<string>(3136968198U));
				SetControlText(this.speedLabel2, Module.bw<string>(3638864962U));
				SetControlText(this.percentLabel2, Module.bt<string>(1729317903U));
				SetControlText(this.statusGroup, Module.bs<string>(789280257U));
			}
		}
	}

	/// <summary>
	/// Does nothing but warn when a client is already active. A pending install in busy mode only
	/// resets the interface and clears isInstallPending; if that reset throws, the error is shown
	/// and the method carries on.
	/// </summary>
	private void HandleStartClick4(object sender, EventArgs e)
	{
		try
		{
			if (this.IsClientActive())
			{
				ShowMessage(Module.bs<string>(2112275977U), Module.bt<string>(267432410U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			this.UpdateClientState();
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
					ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			this.LoadGlobalSetting(Module.bs<string>(1570060261U));
			// In busy mode, an installPath equal to the loaded value skips the download entirely
			// and goes straight to DeleteButton.
			if (this.isBusy2 && StringsEqual(installPath, Module.bu<string>(751854042U)))
			{
				ClickButton(this.DeleteButton);
				return;
			}
			// The Yes/No prompt defaults to No, and it appears only in interactive mode when the
			// status text differs from the expected value.
			if (StringsDiffer(GetControlText(this.statusGroup), Module.bw<string>(109704135U)) && !this.isBusy2 && ShowMessage(Module.bt<string>(13058805U), Module.bu<string>(1936731599U), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
			{
				return;
			}
			// ImportButton stays disabled from here until a branch below re-enables it.
			SetControlEnabled(this.ImportButton, false);
			this.LoadSettingsFromXml(Module.bs<string>(1570060261U));
			// When the local file already exists, a size comparison decides whether it is
			// replaced. flag stays false when the internet is unreachable or the header is
			// missing, so the existing file is used.
			if (FileExists(ConcatStrings(GetStartupPath(), Module.bt<string>(4075286478U))))
			{
				bool flag = false;
				if (this.CanReachInternet())
				{
					WebClient webClient = (this.webClient = CreateWebClient());
					try
					{
						HttpWebRequest httpWebRequest = (HttpWebRequest)CreateWebRequest(this.downloadUrl);
						// Turning redirects off lets the named header be read from the first
						// response rather than followed. The response is closed right away because
						// only its headers are needed.
						SetAllowAutoRedirect(httpWebRequest, false);
						HttpWebResponse httpWebResponse = (HttpWebResponse)GetWebResponse(httpWebRequest);
						string text = GetNameValueItem(GetWebResponseHeaders(httpWebResponse), Module.bt<string>(1464797838U));
						CloseWebResponse(httpWebResponse);
						if (text != null)
						{
							string s = text;
							flag = this.IsRemoteSizeLarger(ConcatStrings(GetStartupPath(), Module.bs<string>(870544887U)), s);
						}
					}
					finally
					{
						if (webClient != null)
						{
							DisposeObject(webClient);
						}
					}
					this.webClient = null;
				}
				if (!flag)
				{
					SetControlEnabled(this.ImportButton, true);
					if (!this.isBusy2)
					{
						this.LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(623187467U)), Module.bs<string>(410148904U));
					}
					else
					{
						ClickButton(this.DeleteButton);
					}
					return;
				}
				// Busy or paused runs delete the old file without asking. Otherwise Yes deletes it
				// and downloads again, No launches the existing copy, and Cancel only re-enables
				// ImportButton.
				if (this.isBusy2 || this.isPaused)
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bv<string>(743869002U)));
				}
				else
				{
					DialogResult dialogResult = ShowMessage(ConcatFourStrings(Module.bt<string>(1388740962U), GetNewLine(), GetNewLine(), Module.bw<string>(754398716U)), Module.bs<string>(321378508U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult == DialogResult.No)
					{
						SetControlEnabled(this.ImportButton, true);
						this.LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(623187467U)), Module.bv<string>(3524237631U));
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						SetControlEnabled(this.ImportButton, true);
						return;
					}
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bt<string>(4075286478U)));
				}
			}
			// A failed TryDownloadFile check ends the method. Busy mode logs it and moves on to
			// DeleteButton, and interactive mode shows an error dialog.
			if (!this.TryDownloadFile(this.downloadUrl))
			{
				if (this.isBusy2)
				{
					SetControlEnabled(this.ImportButton, true);
					this.logText = ConcatThreeStrings(this.logText, Module.bs<string>(1404333221U), GetNewLine());
					ClickButton(this.DeleteButton);
				}
				else
				{
					ShowMessageWithOptions(ConcatFourStrings(Module.bw<string>(1867796910U), GetNewLine(), GetNewLine(), Module.bv<string>(1075625832U)), Module.bs<string>(3446774688U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bw<string>(3960464271U));
					SetControlEnabled(this.ImportButton, true);
				}
				return;
			}
			// The installer directory is created before the download so the target folder exists.
			if (!DirectoryExists(installerPath))
			{
				CreateDirectoryPath(installerPath);
			}
			WebClient webClient2 = (this.webClient = CreateWebClient());
			try
			{
				HttpWebRequest httpWebRequest2 = (HttpWebRequest)CreateWebRequest(this.downloadUrl);
				SetAllowAutoRedirect(httpWebRequest2, false);
				HttpWebResponse httpWebResponse2 = (HttpWebResponse)GetWebResponse(httpWebRequest2);
				string text2 = GetNameValueItem(GetWebResponseHeaders(httpWebResponse2), Module.bt<string>(1464797838U));
				CloseWebResponse(httpWebResponse2);
				// The header value becomes the download URI. Handlers are attached and the
				// stopwatch is started before DownloadFileAsync, so progress speed is measured
				// from the start of the transfer.
				if (text2 != null)
				{
					AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted38));
					AddDownloadProgressChangedHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged42));
					StartStopwatch(this.stopwatch);
					DownloadFileAsyncToPath(this.webClient, CreateUri(text2), ConcatStrings(GetStartupPath(), Module.bw<string>(2834090800U)));
				}
			}
			finally
			{
				if (webClient2 != null)
				{
					DisposeObject(webClient2);
				}
			}
		}
		catch (Exception ex2)
		{
			// As in the completion handler, errors in busy mode are logged and handed to
			// DeleteButton without a dialog. ImportButton is re-enabled in every case.
			this.webClient = null;
			if (this.isBusy2)
			{
				SetControlEnabled(this.ImportButton, true);
				this.logText = ConcatThreeStrings(this.logText, Module.bt<string>(623816424U), GetNewLine());
				ClickButton(this.DeleteButton);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(this.ImportButton, true);
		}
	}

	/// <summary>
	/// Speed is bytes received / 1024 / elapsed seconds, in KiB per second. For example, 2,097,152
	/// bytes after 4 s gives 2048 / 4 = 512. At zero elapsed seconds the double division gives
	/// infinity rather than throwing.
	/// </summary>
	private void OnDownloadProgressChanged42(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel2.Text = string.Format(Module.bs<string>(2467724074U), ((double)GetBytesReceived(e) / 1024.0 / GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bu<string>(2399409939U)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bu<string>(3859381169U);
		// Sizes are shown in MiB, for example 5,242,880 bytes / 1024 / 1024 = 5.
		this.sizeLabel.Text = string.Format(Module.bu<string>(296025761U), ((double)e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bt<string>(417742439U)), ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bu<string>(2946098334U)));
		// OnDownloadCompleted37 later compares the file length on disk with this value.
		this.totalBytes = e.TotalBytesToReceive;
	}
}
