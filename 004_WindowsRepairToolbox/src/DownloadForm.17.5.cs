public partial class DownloadForm : System.Windows.Forms.Form
{
	/// <summary>
	/// Starts a download. If HasWebClient() returns true, it shows a message and stops. Otherwise
	/// it prepares either the 64-bit or the 32-bit folder, chosen by Is64BitOs, and downloads only
	/// when that preparation returns true. The download then continues in
	/// OnDownloadProgressChanged18 and OnDownloadCompleted18. When isBusy is set, failures are
	/// appended to logText and ViewActionButton9 is clicked instead of showing a dialog.
	/// </summary>
	private void OnDownloadClick4(object sender, System.EventArgs e)
	{
		try
		{
			bool useX86Only = false;
			if (HasWebClient())
			{
				ShowMessageBox(Module.cc<string>(2817015377u), Module.bz<string>(2564960613u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				useX86Only = isBusy;
				return;
			}
			bool downloadNeeded;
			if (useX86Only)
			{
				LoadConfig(Module.ca<string>(3402300707u));
				downloadNeeded = PrepareX86Folder();
			}
			else
			{
				// LinkActionButton3 stays disabled while an attempt is in progress, and every path
				// in this method that ends the attempt enables it again.
				SetControlEnabled(LinkActionButton3, false);
				if (Is64BitOs())
				{
					LoadConfig(Module.cc<string>(1704246773u));
					downloadNeeded = PrepareX64Folder();
				}
				else
				{
					LoadConfig(Module.ca<string>(3402300707u));
					downloadNeeded = PrepareX86Folder();
				}
			}
			// A false result means the Prepare method has already dealt with the case (it ran the
			// existing copy, clicked ViewActionButton9, or the user cancelled) and has enabled
			// LinkActionButton3 again, so nothing is left to do here.
			if (!downloadNeeded)
			{
				return;
			}
			// DownloadFile(sourceUrl) must return true before a client is created; on false
			// nothing is downloaded, and the outcome is logged or shown depending on isBusy.
			if (!DownloadFile(sourceUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(LinkActionButton3, true);
					logText = JoinThreeStrings(logText, Module.bz<string>(2188044207u), GetNewLine());
					ClickButton(ViewActionButton9);
				}
				else
				{
					ShowMessageWithOptions(JoinFourStrings(Module.cb<string>(4142533662u), GetNewLine(), GetNewLine(), Module.ca<string>(2263896072u)), Module.cb<string>(4173034325u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, default(System.Windows.Forms.MessageBoxOptions), Module.cb<string>(2166532565u));
					SetControlEnabled(LinkActionButton3, true);
				}
				return;
			}
			System.Net.WebClient client;
			// The new client is stored in webClient, and both the completion handler and the catch
			// blocks set it back to null.
			webClient = client = CreateWebClient();
			using (client)
			{
				// Both handlers are attached, and the stopwatch started, before
				// DownloadFileAsyncTo, so the speed computed in OnDownloadProgressChanged18 is
				// measured from the start of this transfer.
				AddDownloadCompletedHandler(webClient, new System.ComponentModel.AsyncCompletedEventHandler(OnDownloadCompleted18));
				AddDownloadProgressHandler(webClient, new System.Net.DownloadProgressChangedEventHandler(OnDownloadProgressChanged18));
				StartStopwatch(stopwatch);
				DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinPaths(GetStartupPath(), Module.bz<string>(3311392525u)));
			}
		}
		catch (System.Exception ex)
		{
			// Any exception while preparing or starting clears webClient and is reported through
			// logText when busy or through a message box otherwise; LinkActionButton3 is enabled
			// again in both cases.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(LinkActionButton3, true);
				logText = JoinThreeStrings(logText, Module.bx<string>(1262860464u), GetNewLine());
				ClickButton(ViewActionButton9);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(LinkActionButton3, true);
		}
	}

	/// <summary>
	/// Decides whether a download is needed, checking in this order. If the folder is missing, it
	/// is created and the result is true. If the targetPath file is missing inside it, the folder
	/// is deleted recursively, recreated, and the result is true. If NeedsUpdate returns false, the
	/// existing copy is run (or ViewActionButton9 is clicked when busy) and the result is false. If
	/// busy and an update is available, the folder is wiped without asking. Otherwise the user is
	/// asked.
	/// </summary>
	private bool PrepareX64Folder()
	{
		if (!DirectoryExists(JoinPaths(GetStartupPath(), Module.bz<string>(3062497919u))))
		{
			EnsureDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(1296553440u)));
			return true;
		}
		if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.ca<string>(2673038709u), targetPath)))
		{
			DeleteDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(963438073u)), true);
			EnsureDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(3062497919u)));
			return true;
		}
		if (!NeedsUpdate(JoinThreeStrings(GetStartupPath(), Module.cc<string>(4153623203u), targetPath), sourceUrl))
		{
			// No update is needed, so the button is enabled again and no download happens.
			SetControlEnabled(LinkActionButton3, true);
			if (isBusy)
			{
				ClickButton(ViewActionButton9);
			}
			else
			{
				RunProcess(JoinPaths(GetStartupPath(), Module.cb<string>(963438073u)), targetPath);
			}
			return false;
		}
		// In busy mode the user is never asked; an available update always replaces the old copy.
		if (isBusy)
		{
			DeleteDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(1296553440u)), true);
			EnsureDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(3337164393u)));
			return true;
		}
		// Yes deletes and recreates the folder and returns true. No runs the existing copy without
		// downloading. Cancel, or any other result, only enables the button again. The last two
		// return false.
		System.Windows.Forms.DialogResult answer = ShowMessageBox(JoinFourStrings(Module.bx<string>(1768291683u), GetNewLine(), GetNewLine(), Module.bx<string>(4069721320u)), Module.cb<string>(3571456281u), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
		if (answer == System.Windows.Forms.DialogResult.No)
		{
			SetControlEnabled(LinkActionButton3, true);
			RunProcess(JoinPaths(GetStartupPath(), Module.bx<string>(1296553440u)), targetPath);
			return false;
		}
		if (answer != System.Windows.Forms.DialogResult.Yes)
		{
			SetControlEnabled(LinkActionButton3, true);
			return false;
		}
		DeleteDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(1296553440u)), true);
		EnsureDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(963438073u)));
		return true;
	}

	/// <summary>
	/// Makes the same decisions in the same order as PrepareX64Folder, with its own path and
	/// message strings; OnDownloadClick4 calls it when Is64BitOs returns false.
	/// </summary>
	private bool PrepareX86Folder()
	{
		if (!DirectoryExists(JoinPaths(GetStartupPath(), Module.cc<string>(3337164393u))))
		{
			EnsureDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(565857407u)));
			return true;
		}
		if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.cb<string>(1659635115u), targetPath)))
		{
			DeleteDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(3337164393u)), true);
			EnsureDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(565857407u)));
			return true;
		}
		if (!NeedsUpdate(JoinThreeStrings(GetStartupPath(), Module.cb<string>(1659635115u), targetPath), sourceUrl))
		{
			SetControlEnabled(LinkActionButton3, true);
			if (isBusy)
			{
				ClickButton(ViewActionButton9);
			}
			else
			{
				RunProcess(JoinPaths(GetStartupPath(), Module.bz<string>(3062497919u)), targetPath);
			}
			return false;
		}
		if (isBusy)
		{
			DeleteDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(3062497919u)), true);
			EnsureDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(3062497919u)));
			return true;
		}
		// The Yes/No/Cancel answer is handled exactly as in PrepareX64Folder: only Yes leads to a
		// download.
		System.Windows.Forms.DialogResult answer = ShowMessageBox(JoinFourStrings(Module.bz<string>(3355341926u), GetNewLine(), GetNewLine(), Module.ca<string>(319834039u)), Module.bz<string>(1320487583u), System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);
		if (answer == System.Windows.Forms.DialogResult.No)
		{
			SetControlEnabled(LinkActionButton3, true);
			RunProcess(JoinPaths(GetStartupPath(), Module.cc<string>(3337164393u)), targetPath);
			return false;
		}
		if (answer != System.Windows.Forms.DialogResult.Yes)
		{
			SetControlEnabled(LinkActionButton3, true);
			return false;
		}
		DeleteDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(963438073u)), true);
		EnsureDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(963438073u)));
		return true;
	}

	/// <summary>
	/// Speed in KB/s is bytes received / 1024 / seconds since StartStopwatch. For example,
	/// 2,097,152 bytes after 4 s gives 2048 / 4 = 512. Sizes are shown in MB: 5,242,880 bytes is
	/// 5,242,880 / 1024 / 1024 = 5.
	/// </summary>
	private void OnDownloadProgressChanged18(object sender, System.Net.DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.cb<string>(2025519879u), (GetBytesReceived(e) / 1024.0 / GetElapsed(stopwatch).TotalSeconds).ToString(Module.cb<string>(4069980111u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ca<string>(1772238858u);
		sizeLabel.Text = string.Format(Module.cb<string>(709896954u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bz<string>(2807084084u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bz<string>(2807084084u)));
		// totalBytes keeps the expected size from the latest progress event, so that
		// OnDownloadCompleted18 can check the file on disk against it.
		totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Runs when the asynchronous download ends. It resets the stopwatch and clears webClient, then
	/// chooses among three cases: cancelled while offline, cancelled while online, or finished.
	/// </summary>
	private void OnDownloadCompleted18(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			webClient = null;
			// The two cancelled cases differ only in message and icon (error when the connection
			// is down, information otherwise). Both delete the leftover file if one is present,
			// reset the progress bar and labels, and enable the button again.
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bz<string>(3711818974u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				if (FileExists(JoinPaths(GetStartupPath(), Module.bx<string>(3380862758u))))
				{
					DeleteFile(JoinPaths(GetStartupPath(), Module.cb<string>(385026075u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, Module.cb<string>(2179062197u));
				SetControlText(speedLabel2, Module.cb<string>(2527160718u));
				SetControlText(percentLabel2, Module.cc<string>(3525926197u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetStatusLabels();
				}
				SetControlEnabled(LinkActionButton3, true);
			}
			else if (IsCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox(Module.ca<string>(4288562797u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				if (FileExists(JoinPaths(GetStartupPath(), Module.ca<string>(2995457477u))))
				{
					DeleteFile(JoinPaths(GetStartupPath(), Module.cb<string>(385026075u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, Module.bx<string>(4005143116u));
				SetControlText(speedLabel2, Module.cc<string>(3934155602u));
				SetControlText(percentLabel2, Module.bz<string>(2692730507u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetStatusLabels();
				}
				SetControlEnabled(LinkActionButton3, true);
			}
			else if (!IsCancelled(e))
			{
				// The download counts as good only when the file's length equals totalBytes. A
				// BackgroundWorker then runs HandlerCache.Instance.ExtractEntriesToTarget, and
				// OnInstallCompleted2 follows it. The status text is set only when not busy.
				if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), Module.ca<string>(2995457477u)))) == totalBytes)
				{
					if (!isBusy)
					{
						SetControlText(statusLabel, Module.cb<string>(438569592u));
					}
					System.ComponentModel.BackgroundWorker worker = CreateWorker();
					AddDoWorkHandler(worker, new System.ComponentModel.DoWorkEventHandler(HandlerCache.Instance.ExtractEntriesToTarget));
					AddCompletedHandler(worker, new System.ComponentModel.RunWorkerCompletedEventHandler(OnInstallCompleted2));
					StartWorker(worker);
				}
				else if (Counter25 < 2)
				{
					// A size mismatch triggers a retry, limited by Counter25. The first mismatch
					// moves it from 0 to 1 and the second from 1 to 2. The third finds 2, which is
					// not below 2, so it falls through to the error path.
					Counter25++;
					if (DirectoryExists(JoinPaths(GetStartupPath(), Module.bz<string>(3062497919u))))
					{
						DeleteDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(963438073u)), true);
					}
					SetControlText(messageLabel, Module.bz<string>(2739624640u));
					// The button is enabled only around ClickButton and disabled again right
					// after, so it stays disabled while the retry runs.
					SetControlEnabled(LinkActionButton3, true);
					ClickButton(LinkActionButton3);
					SetControlEnabled(LinkActionButton3, false);
				}
				else
				{
					if (isBusy)
					{
						SetControlEnabled(LinkActionButton3, true);
						SetControlText(messageLabel, "");
						logText = JoinThreeStrings(logText, Module.cb<string>(3134056969u), GetNewLine());
						ClickButton(ViewActionButton9);
					}
					else
					{
						ShowMessageBox(Module.cb<string>(3305385530u), Module.bx<string>(2590038124u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
					}
					// Counter25 is reset so that a later attempt gets its two retries again.
					Counter25 = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel, Module.bx<string>(4005143116u));
					SetControlText(speedLabel2, Module.cc<string>(3934155602u));
					SetControlText(percentLabel2, Module.ca<string>(561648115u));
					SetControlText(messageLabel, "");
					SetControlEnabled(LinkActionButton3, true);
				}
			}
		}
		catch (System.Exception ex)
		{
			// Mirrors the catch block in OnDownloadClick4: webClient is cleared, the error is
			// logged or shown depending on isBusy, and the button is enabled again.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(LinkActionButton3, true);
				logText = JoinThreeStrings(logText, Module.bx<string>(1262860464u), GetNewLine());
				ClickButton(ViewActionButton9);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(LinkActionButton3, true);
		}
	}
}
