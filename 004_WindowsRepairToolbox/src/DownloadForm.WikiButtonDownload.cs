public partial class DownloadForm : global::System.Windows.Forms.Form
{
	/// <summary>
	/// Runs when the donate-button download finishes and decides among five outcomes. The first is
	/// cancelled with no connection. The second is cancelled while online. The third is a complete
	/// file, which is unpacked on a worker. The fourth is a short file with retries left, which
	/// restarts the download. The last is a short file with no retries left, which gives up. Each
	/// outcome leaves DonateButton enabled or re-disables it only because a new download started.
	/// </summary>
	private void OnDonateButtonDownloadCompleted(object sender, global::System.ComponentModel.AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(this.downloadTimer);
			// Clears the client reference before anything else so IsDownloading and later clicks
			// do not treat the finished transfer as still active.
			this.webClient = null;
			// Checks the offline cancel first; the online cancel is handled separately below, so
			// the two cases show different messages and status texts.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bn<string>(1233332792u), "", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(1013315074u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(409675161u)));
				}
				SetProgressValue(this.progressBar2, 0);
				SetControlText(this.statusLabel, Module.bo<string>(278914302u));
				SetControlText(this.speedLabel2, Module.br<string>(2350961781u));
				SetControlText(this.percentLabel2, Module.bo<string>(4093824365u));
				SetControlText(this.messageLabel, "");
				// In the busy state the form is returned to its idle look as well, since no later
				// step in this path will do it.
				if (this.isBusy)
				{
					this.ShowIdleState();
				}
				SetControlEnabled(this.DonateButton, true);
				return;
			}
			// Only online cancellation is left here; the empty branch for offline cannot be
			// reached because that case returned above.
			if (IsCancelled(e))
			{
				if (IsInternetAvailable())
				{
					ShowMessageBox(Module.bp<string>(3008729859u), "", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Asterisk, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(1013315074u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(786302998u)));
					}
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.statusLabel, Module.br<string>(3798316593u));
					SetControlText(this.speedLabel2, Module.bp<string>(3118066190u));
					SetControlText(this.percentLabel2, Module.bp<string>(1649964981u));
					SetControlText(this.messageLabel, "");
					SetControlEnabled(this.DonateButton, true);
				}
				return;
			}
			// Success means the file on disk is exactly as long as totalBytes, the size recorded
			// during the download. Any shorter or longer file is treated as incomplete.
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.br<string>(409675161u)))) == this.totalBytes)
			{
				// Resets the retry count so a later download of this item starts with the full
				// number of retries.
				this.DonateButtonRetries = 0;
				if (!this.isBusy)
				{
					SetControlText(this.statusLabel2, Module.bq<string>(4075636332u));
				}
				// Unpacking runs on a BackgroundWorker so the UI thread stays free.
				// OnDonateButtonUnpacked continues the flow once UnpackDonateButtonArchive
				// returns.
				global::System.ComponentModel.BackgroundWorker worker = CreateBackgroundWorker();
				// The DoWork delegate is created once and kept in HandlerCache, so repeated
				// completions reuse the same handler instance.
				AddDoWorkHandler(worker, global::DownloadForm.HandlerCache.CachedUnpackDonateButtonArchive ?? (global::DownloadForm.HandlerCache.CachedUnpackDonateButtonArchive = new global::System.ComponentModel.DoWorkEventHandler(global::DownloadForm.HandlerCache.Instance.UnpackDonateButtonArchive)));
				AddRunWorkerCompletedHandler(worker, new global::System.ComponentModel.RunWorkerCompletedEventHandler(this.OnDonateButtonUnpacked));
				RunWorkerAsync(worker);
				return;
			}
			// Allows two automatic retries after the first attempt. With a count of 0 or 1 the
			// count is raised and the download restarts. When the count reaches 2 the code falls
			// through to the failure path.
			if (this.DonateButtonRetries < 2)
			{
				this.DonateButtonRetries++;
				// Removes the partial output directory so the retried download starts from an
				// empty folder.
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3422943456u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1732322604u)), true);
				}
				SetControlText(this.messageLabel, Module.bo<string>(2144480308u));
				// The button must be enabled for ClickButton to start a new download. If a
				// download actually began, the button is disabled again so the user cannot start a
				// second one.
				SetControlEnabled(this.DonateButton, true);
				ClickButton(this.DonateButton);
				if (this.IsDownloading())
				{
					SetControlEnabled(this.DonateButton, false);
				}
				return;
			}
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3422943456u))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1582539883u)), true);
			}
			// When busy, the failure is appended to logText and WikiButton is clicked so the
			// sequence moves on to the next item instead of stopping at a dialog.
			if (this.isBusy)
			{
				SetControlEnabled(this.DonateButton, true);
				SetControlText(this.messageLabel, "");
				this.logText = ConcatThreeStrings(this.logText, Module.bn<string>(3287757136u), GetNewLine());
				ClickButton(this.WikiButton);
			}
			else
			{
				ShowMessageBox(Module.bp<string>(1806030218u), Module.bp<string>(561600378u), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
			}
			// Shared reset for the give-up path: counter cleared, progress and labels returned to
			// their idle texts, button re-enabled.
			this.DonateButtonRetries = 0;
			SetProgressValue(this.progressBar2, 0);
			SetControlText(this.statusLabel, Module.bq<string>(124780922u));
			SetControlText(this.speedLabel2, Module.bo<string>(2502149522u));
			SetControlText(this.percentLabel2, Module.br<string>(2712800484u));
			SetControlText(this.messageLabel, "");
			SetControlEnabled(this.DonateButton, true);
		}
		catch (global::System.Exception ex)
		{
			this.webClient = null;
			// In the busy state an exception is logged and the chain continues through WikiButton;
			// the labels are left as they were, unlike the interactive path below.
			if (this.isBusy)
			{
				SetControlEnabled(this.DonateButton, true);
				this.logText = ConcatThreeStrings(this.logText, Module.bq<string>(1995573137u), GetNewLine());
				ClickButton(this.WikiButton);
				return;
			}
			ShowMessageBox(GetExceptionMessage(ex), "", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
			this.DonateButtonRetries = 0;
			SetProgressValue(this.progressBar2, 0);
			SetControlText(this.statusLabel, Module.bo<string>(278914302u));
			SetControlText(this.speedLabel2, Module.bq<string>(1867163510u));
			SetControlText(this.percentLabel2, Module.br<string>(2712800484u));
			SetControlText(this.messageLabel, "");
			SetControlEnabled(this.DonateButton, true);
		}
	}

	/// <summary>
	/// Starts the WikiButton item. It refuses to run while another download is active and honours a
	/// pending stop request. In busy mode it may skip straight to ActionButton. Otherwise it picks
	/// a config by bitness, decides whether to reuse the existing file or download again, and
	/// starts an asynchronous download.
	/// </summary>
	private void OnUpdateClick(object sender, global::System.EventArgs e)
	{
		try
		{
			if (this.IsDownloading())
			{
				ShowMessageBox(Module.br<string>(30616152u), Module.bp<string>(915461051u), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Exclamation, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return;
			}
			// Called before the stop check so that a pause requested during the sequence takes
			// effect before this item does any work.
			this.PauseDuringRunAll();
			// A stop requested while busy ends the sequence here: the idle look is restored and
			// the flag is cleared so the next run starts fresh.
			if (this.isBusy && this.runAllStopRequested)
			{
				try
				{
					this.ShowIdleState();
					this.runAllStopRequested = false;
					return;
				}
				catch (global::System.Exception retryError)
				{
					ShowMessageBox(GetExceptionMessage(retryError), "", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
				}
			}
			LoadGlobalSetting(Module.bp<string>(2467953562u));
			// In busy mode, this item is skipped by clicking ActionButton when the loaded setting
			// matches the compared value.
			if (this.isBusy && StringEquals(global::DownloadForm.settingValue, Module.bn<string>(2267664620u)))
			{
				ClickButton(this.ActionButton);
				return;
			}
			// Disabled for the duration of the decision and download to block a second click;
			// every early return below re-enables it.
			SetControlEnabled(this.WikiButton, false);
			// The 64-bit and 32-bit branches differ only in the config key passed to LoadConfig,
			// which is expected to fill fileName2 and downloadUrl2 used below.
			if (Is64BitSystem())
			{
				this.LoadConfig(Module.bp<string>(3134851360u));
				// The checks run in order. A missing folder is created. A folder without the file
				// is rebuilt. An up-to-date file is reused. In busy or paused mode the file is
				// re-downloaded without asking. Otherwise the user is asked what to do.
				if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(2989341403u))))
				{
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3302649249u)));
				}
				else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(745330597u), this.fileName2)))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(868215232u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(868215232u)));
				}
				else if (!this.IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(3079046973u), this.fileName2), this.downloadUrl2))
				{
					SetControlEnabled(this.WikiButton, true);
					if (this.isBusy)
					{
						ClickButton(this.ActionButton);
					}
					else
					{
						this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(868215232u)), this.fileName2);
					}
					return;
				}
				else if (this.isBusy || this.isPaused)
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(497023774u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2989341403u)));
				}
				else
				{
					// Yes re-downloads, No launches the existing file, and Cancel or closing the
					// dialog just re-enables the button and stops.
					global::System.Windows.Forms.DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bp<string>(1946216936u), GetNewLine(), GetNewLine(), Module.bn<string>(1963688412u)), Module.bp<string>(743517295u), global::System.Windows.Forms.MessageBoxButtons.YesNoCancel, global::System.Windows.Forms.MessageBoxIcon.Question, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
					if (answer == global::System.Windows.Forms.DialogResult.No)
					{
						SetControlEnabled(this.WikiButton, true);
						this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(868215232u)), this.fileName2);
						return;
					}
					if (answer != global::System.Windows.Forms.DialogResult.Yes)
					{
						SetControlEnabled(this.WikiButton, true);
						return;
					}
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2989341403u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2989341403u)));
				}
			}
			else
			{
				this.LoadConfig(Module.bq<string>(1104509664u));
				if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(2989341403u))))
				{
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(868215232u)));
				}
				else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(3079046973u), this.fileName2)))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2989341403u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2392187571u)));
				}
				else if (!this.IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1276565607u), this.fileName2), this.downloadUrl2))
				{
					SetControlEnabled(this.WikiButton, true);
					if (this.isBusy)
					{
						ClickButton(this.ActionButton);
					}
					else
					{
						this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(2989341403u)), this.fileName2);
					}
					return;
				}
				else if (this.isBusy || this.isPaused)
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(868215232u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3302649249u)));
				}
				else
				{
					global::System.Windows.Forms.DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bo<string>(1492723116u), GetNewLine(), GetNewLine(), Module.bp<string>(1618207943u)), Module.br<string>(3624866450u), global::System.Windows.Forms.MessageBoxButtons.YesNoCancel, global::System.Windows.Forms.MessageBoxIcon.Question, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
					if (answer == global::System.Windows.Forms.DialogResult.No)
					{
						SetControlEnabled(this.WikiButton, true);
						this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(3302649249u)), this.fileName2);
						return;
					}
					if (answer != global::System.Windows.Forms.DialogResult.Yes)
					{
						SetControlEnabled(this.WikiButton, true);
						return;
					}
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2989341403u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(868215232u)));
				}
			}
			// Connectivity to downloadUrl2 is tested before any client is created; on failure busy
			// mode logs and continues, interactive mode shows a dialog.
			if (!TryFetchContent(this.downloadUrl2))
			{
				if (this.isBusy)
				{
					SetControlEnabled(this.WikiButton, true);
					this.logText = ConcatThreeStrings(this.logText, Module.bq<string>(2208746075u), GetNewLine());
					ClickButton(this.ActionButton);
				}
				else
				{
					ShowMessageBoxFull(ConcatFourStrings(Module.br<string>(199502517u), GetNewLine(), GetNewLine(), Module.bp<string>(852853626u)), Module.br<string>(4177446361u), global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand, global::System.Windows.Forms.MessageBoxDefaultButton.Button1, 0, Module.bq<string>(3951128663u));
					SetControlEnabled(this.WikiButton, true);
				}
				return;
			}
			global::System.Net.WebClient client;
			this.webClient = client = CreateWebClient();
			try
			{
				// Completion and progress handlers are attached before the download starts so no
				// event is missed.
				AddDownloadFileCompletedHandler(this.webClient, new global::System.ComponentModel.AsyncCompletedEventHandler(this.OnWikiButtonDownloadCompleted));
				AddDownloadProgressHandler(this.webClient, new global::System.Net.DownloadProgressChangedEventHandler(this.OnWikiButtonDownloadProgress));
				// Started just before the download so the speed in the progress handler is
				// measured from this moment.
				StartStopwatch(this.downloadTimer);
				StartFileDownload(this.webClient, CreateUri(this.downloadUrl2), ConcatStrings(GetStartupPath(), Module.bq<string>(1692578246u)));
			}
			finally
			{
				if (client != null)
				{
					DisposeObject(client);
				}
			}
		}
		catch (global::System.Exception ex)
		{
			this.webClient = null;
			if (this.isBusy)
			{
				SetControlEnabled(this.WikiButton, true);
				this.logText = ConcatThreeStrings(this.logText, Module.bn<string>(1956629006u), GetNewLine());
				ClickButton(this.ActionButton);
				SetControlEnabled(this.WikiButton, true);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", global::System.Windows.Forms.MessageBoxButtons.OK, global::System.Windows.Forms.MessageBoxIcon.Hand, global::System.Windows.Forms.MessageBoxDefaultButton.Button1);
				SetControlEnabled(this.WikiButton, true);
			}
		}
	}

	/// <summary>
	/// Updates the speed, the percentage, the megabyte counts and totalBytes on each progress
	/// event. totalBytes is the same field OnDonateButtonDownloadCompleted compares against the
	/// file length.
	/// </summary>
	private void OnWikiButtonDownloadProgress(object sender, global::System.Net.DownloadProgressChangedEventArgs e)
	{
		// Speed is received bytes divided by 1024, then by the elapsed seconds. For example,
		// 2,097,152 bytes after 4 seconds gives 2048 / 4 = 512. With zero elapsed seconds the
		// double division yields Infinity or NaN instead of throwing.
		this.speedLabel2.Text = string.Format(Module.bn<string>(1697462786u), (GetBytesReceived(e) / 1024.0 / GetElapsed(this.downloadTimer).TotalSeconds).ToString(Module.br<string>(2346398003u)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bo<string>(2034577923u);
		// Both counts are bytes divided by 1024 twice, giving megabytes; for example, 5,242,880
		// bytes becomes 5.
		this.statusLabel.Text = string.Format(Module.bq<string>(3831679636u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(640948751u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(2995383324u)));
		// Overwritten on every event, so the last reported total is what the completion check
		// later sees.
		this.totalBytes = e.TotalBytesToReceive;
	}
}
