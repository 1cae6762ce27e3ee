/*
 * Handles one downloadable tool: a start handler prepares its folder under the startup path, a
 * completion handler checks and unpacks the download, and a progress handler updates the progress
 * bar and labels. If the tool is present and current, the start handler launches it or moves on
 * instead of downloading. The shared webClient field blocks a second download while one is
 * running, and totalBytes is set by the progress handler and compared by the completion handler.
 * When isBusy is set, failures are added to logText and the next button is clicked in code rather
 * than shown in dialogs.
 */
using System;
using System.ComponentModel;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Timers;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	/// <summary>
	/// Checks the finished download by comparing the saved file's size with totalBytes, then
	/// unpacks it, retries it or resets the progress display. The stopwatch is reset and webClient
	/// cleared first so a retry or a new start is not blocked.
	/// </summary>
	private void OnCancelButton13DownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(this.downloadStopwatch);
			this.webClient = null;
			if (!IsCancelled(e))
			{
				if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.bm<string>(1185801300u)))) != this.totalBytes)
				{
					// A size mismatch gets up to two automatic retries: failures with the counter
					// at 0 and then 1 retry and raise it to 2, and the third failure gives up and
					// sets it back to 0.
					if (this.cancelButton13Retries < 2)
					{
						this.cancelButton13Retries++;
						if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bo<string>(3449430963u))))
						{
							DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(1861512783u)), true);
						}
						SetControlText(this.messageLabel, Module.bm<string>(2556902418u));
						SetEnabled(this.cancelButton13, true);
						// Clicking the button in code starts the download again, and the button is
						// disabled only if that click actually created a web client.
						PerformButtonClick(this.cancelButton13);
						if (HasWebClient())
						{
							SetEnabled(this.cancelButton13, false);
						}
						return;
					}
					if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bp<string>(2031822910u))))
					{
						DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(3746940384u)), true);
					}
					// When busy, the failure is logged and ActionButton252 is clicked so the
					// sequence goes on rather than stopping at a dialog.
					if (!this.isBusy)
					{
						ShowMessageBoxWithDefault(Module.bm<string>(2750061764u), Module.bm<string>(1927957584u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					else
					{
						SetEnabled(this.cancelButton13, true);
						SetControlText(this.messageLabel, "");
						this.logText = JoinThreeStrings(this.logText, Module.bp<string>(2565835644u), GetNewLine());
						PerformButtonClick(this.ActionButton252);
					}
					this.cancelButton13Retries = 0;
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.bytesLabel2, Module.bo<string>(1242992748u));
					SetControlText(this.speedLabel2, Module.bm<string>(3354273200u));
					SetControlText(this.percentLabel2, Module.bp<string>(3675375548u));
					SetControlText(this.messageLabel, "");
					SetEnabled(this.cancelButton13, true);
				}
				else
				{
					// The size matched, so the counter is cleared and the archive is unpacked on a
					// background thread to keep the form responsive.
					this.cancelButton13Retries = 0;
					if (!this.isBusy)
					{
						SetControlText(this.statusLabel5, Module.bq<string>(1144177410u));
					}
					BackgroundWorker backgroundWorker = CreateBackgroundWorker();
					// The DoWork delegate is created on first use and cached in HandlerCache, so
					// later runs reuse the same handler instance.
					AddDoWorkHandler(backgroundWorker, HandlerCache.CachedUnzipCancelButton13Archive ?? (HandlerCache.CachedUnzipCancelButton13Archive = new DoWorkEventHandler(HandlerCache.Instance.ExtractEntriesOnly)));
					AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(this.OnCancelButton13UnzipCompleted));
					StartWorkerAsync(backgroundWorker);
				}
			}
			else if (!IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.bn<string>(2565251684u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinStrings(GetStartupPath(), Module.bn<string>(609621453u))))
				{
					DeleteFile(JoinStrings(GetStartupPath(), Module.bq<string>(2605778828u)));
				}
				SetProgressValue(this.progressBar2, 0);
				SetControlText(this.bytesLabel2, Module.bm<string>(2440205788u));
				SetControlText(this.speedLabel2, Module.bp<string>(2562673335u));
				SetControlText(this.percentLabel2, Module.bn<string>(26204178u));
				SetControlText(this.messageLabel, "");
				if (this.isBusy)
				{
					ResetInterface();
				}
				SetEnabled(this.cancelButton13, true);
			}
			else if (IsInternetAvailable())
			{
				ShowMessageBoxWithDefault(Module.bo<string>(1049055031u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinStrings(GetStartupPath(), Module.bn<string>(609621453u))))
				{
					DeleteFile(JoinStrings(GetStartupPath(), Module.bo<string>(583631332u)));
				}
				SetProgressValue(this.progressBar2, 0);
				SetControlText(this.bytesLabel2, Module.bo<string>(1242992748u));
				SetControlText(this.speedLabel2, Module.bo<string>(1745737952u));
				SetControlText(this.percentLabel2, Module.bo<string>(2442420873u));
				SetControlText(this.messageLabel, "");
				if (this.isBusy)
				{
					ResetInterface();
				}
				SetEnabled(this.cancelButton13, true);
			}
		}
		catch (Exception ex)
		{
			// Clearing webClient here lets a later start go ahead after an exception.
			this.webClient = null;
			if (!this.isBusy)
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				this.cancelButton13Retries = 0;
				SetProgressValue(this.progressBar2, 0);
				SetControlText(this.bytesLabel2, Module.bp<string>(1182964755u));
				SetControlText(this.speedLabel2, Module.bp<string>(2562673335u));
				SetControlText(this.percentLabel2, Module.bp<string>(3675375548u));
				SetControlText(this.messageLabel, "");
				SetEnabled(this.cancelButton13, true);
			}
			else
			{
				SetEnabled(this.cancelButton13, true);
				this.logText = JoinThreeStrings(this.logText, Module.bp<string>(2565835644u), GetNewLine());
				PerformButtonClick(this.ActionButton252);
			}
		}
	}

	/// <summary>
	/// Starts the download for the ActionButton252 step, or skips it if an existing copy is
	/// current. The button stays disabled while work runs and is re-enabled on each early return.
	/// </summary>
	private void OnStartClicked(object sender, EventArgs e)
	{
		try
		{
			// Only one download may run at a time, and an existing web client means one is in
			// progress.
			if (HasWebClient())
			{
				ShowMessageBoxWithDefault(Module.bm<string>(1330105179u), Module.bp<string>(737251408u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			LoadSetting(Module.bm<string>(1641092416u));
			// In busy mode, a matching saved setting skips this step and moves straight to
			// ActionButton45.
			if (this.isBusy && StringEquals(settingValue, Module.bq<string>(1411761389u)))
			{
				PerformButtonClick(this.ActionButton45);
				return;
			}
			SetEnabled(this.ActionButton252, false);
			ReadConfig(Module.bo<string>(2400674431u));
			if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bo<string>(1818181u))))
			{
				if (FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(4148943020u))))
				{
					// An outdated copy leads to a Yes/No/Cancel prompt when not busy: No runs the
					// existing copy, Yes clears the folder for a fresh download, and any other
					// result stops here. In busy mode the folder is cleared without asking.
					if (IsFileOutdated(JoinStrings(GetStartupPath(), Module.bp<string>(2209475787u)), this.downloadUrl))
					{
						if (!this.isBusy)
						{
							DialogResult dialogResult = ShowMessageBoxWithDefault(JoinFourStrings(Module.bn<string>(916399215u), GetNewLine(), GetNewLine(), Module.bq<string>(2222968735u)), Module.bo<string>(2370817227u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
							if (dialogResult == DialogResult.No)
							{
								SetEnabled(this.ActionButton252, true);
								LaunchProcess(JoinStrings(GetStartupPath(), Module.bn<string>(3221649862u)), Module.bo<string>(1316116076u));
								return;
							}
							if (dialogResult != DialogResult.Yes)
							{
								SetEnabled(this.ActionButton252, true);
								return;
							}
							DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(562760840u)), true);
							CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(4121626969u)));
						}
						else
						{
							DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(3221649862u)), true);
							CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(4121626969u)));
						}
					}
					else if (this.isBusy)
					{
						SetEnabled(this.ActionButton252, true);
						PerformButtonClick(this.ActionButton45);
						return;
					}
					else
					{
						SetEnabled(this.ActionButton252, true);
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(1818181u)), Module.bq<string>(1615668324u));
						return;
					}
				}
				else
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(3221649862u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(1818181u)));
				}
			}
			else
			{
				CreateDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(3221649862u)));
			}
			// Handlers and the stopwatch are set up before the asynchronous download starts, so
			// the first progress event already has a running timer for its speed figure.
			if (DownloadFile(this.downloadUrl))
			{
				using (this.webClient = CreateWebClient())
				{
					AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnActionButton252DownloadCompleted));
					AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnActionButton252DownloadProgress));
					StartStopwatch(this.downloadStopwatch);
					StartDownloadFile(this.webClient, CreateUri(this.downloadUrl), JoinStrings(GetStartupPath(), Module.bn<string>(1504624557u)));
				}
				return;
			}
			// If DownloadFile returns false, busy mode logs the failure and moves on, and
			// otherwise an error box is shown and the button re-enabled.
			if (this.isBusy)
			{
				SetEnabled(this.ActionButton252, true);
				this.logText = JoinThreeStrings(this.logText, Module.bp<string>(2053634231u), GetNewLine());
				PerformButtonClick(this.ActionButton45);
				return;
			}
			ShowMessageBoxExtended(JoinFourStrings(Module.bo<string>(2991337456u), GetNewLine(), GetNewLine(), Module.bo<string>(783513668u)), Module.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bq<string>(2469198573u));
			SetEnabled(this.ActionButton252, true);
		}
		catch (Exception ex)
		{
			this.webClient = null;
			if (!this.isBusy)
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				SetEnabled(this.ActionButton252, true);
				this.logText = JoinThreeStrings(this.logText, Module.bm<string>(95817648u), GetNewLine());
				PerformButtonClick(this.ActionButton45);
			}
			// Runs on both branches of the catch so the button is usable again after any
			// exception.
			SetEnabled(this.ActionButton252, true);
		}
	}

	/// <summary>
	/// Updates the progress display and records the expected size for the completion check.
	/// </summary>
	private void OnActionButton252DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received / 1024 / elapsed seconds, so 2,048,000 bytes after 4 s shows
		// 500. At zero elapsed seconds the double division gives Infinity or NaN instead of
		// throwing.
		this.speedLabel2.Text = string.Format(Module.bm<string>(58457585u), (GetBytesReceived(e) / 1024.0 / GetElapsed(this.downloadStopwatch).TotalSeconds).ToString(Module.bm<string>(1264526538u)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage + Module.bn<string>(859132360u);
		// Sizes are shown as bytes / 1024 / 1024, so 5,242,880 bytes shows as 5.
		this.bytesLabel2.Text = string.Format(Module.bp<string>(804793577u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(3720916945u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(249954954u)));
		// Overwritten on every progress event, and the completion handler compares the file length
		// with this value. TotalBytesToReceive is -1 when the server sends no length.
		this.totalBytes = e.TotalBytesToReceive;
	}
}
