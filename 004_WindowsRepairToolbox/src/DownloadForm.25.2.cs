/*
 * Handles one download's completion, a set of menu clicks that open files or start processes, and
 * the install click that prepares a local folder and starts an asynchronous WebClient download.
 * OnDownloadProgress3 stores the server-reported total size in totalBytes, and
 * OnDownloadCompleted20 compares the saved file's length with it to decide whether to extract,
 * retry or give up. When isBusy is set, failures append to logText and click ToggleButton04 or
 * ToggleButton39 instead of showing a message box. Each handler resets the progress bar and labels
 * when it ends a download.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Compression;
using System.Management;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Windows.Forms;
using Ionic.Zip;
using LibreHardwareMonitor.Hardware;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic.FileIO;
using RichTextBoxPrintCtrl;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Runs when the download finishes. A cancelled download gets one of two messages, depending on
	/// whether an internet connection is available. A download that was not cancelled is checked
	/// against totalBytes before it is extracted on a background worker.
	/// </summary>
	private void OnDownloadCompleted20(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(stopwatch);
			webClient = null;
			// IsDownloadCancelled is evaluated again in the separate block further down, so a
			// cancelled download clears the UI here and skips the size check.
			if (IsDownloadCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bn<string>(3068303400u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(552547578u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(1579046586u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
				SetControlText(speedLabel2, Module.bn<string>(992591537u));
				SetControlText(percentLabel2, Module.br<string>(4018017296u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetUi();
				}
				SetControlEnabled(act, true);
			}
			else if (IsDownloadCancelled(e) && IsInternetAvailable())
			{
				ShowMessageBox(Module.bp<string>(886434179u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(552547578u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(1579046586u)));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
				SetControlText(speedLabel2, Module.bn<string>(992591537u));
				SetControlText(percentLabel2, Module.br<string>(4018017296u));
				SetControlText(messageLabel, "");
				if (isBusy)
				{
					ResetUi();
				}
				SetControlEnabled(act, true);
			}
			// A length equal to totalBytes counts as a complete download. Any other length, for
			// example a truncated file of 3,000,000 bytes against 5,000,000 expected, goes to the
			// retry branches.
			if (!IsDownloadCancelled(e))
			{
				if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bq<string>(1579046586u)))) == totalBytes)
				{
					if (!isBusy)
					{
						SetControlText(statusLabel4, Module.br<string>(823132639u));
					}
					// The extraction runs on a BackgroundWorker so the form stays responsive.
					// OnScanCompleted takes over when the worker finishes.
					BackgroundWorker worker = CreateWorker();
					// The DoWork delegate is created once and cached in HandlerCache, then reused
					// on later completions.
					AddDoWorkHandler(worker, HandlerCache.BackgroundJobHandler19 ?? (HandlerCache.BackgroundJobHandler19 = new DoWorkEventHandler(HandlerCache.Instance.ExtractFilteredEntries)));
					AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnScanCompleted));
					RunWorkerAsync(worker);
				}
				else if (retryCount27 < 2)
				{
					retryCount27++;
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(3566209639u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1628972853u)), true);
					}
					// The partial download folder is removed and act is clicked again to restart
					// the download. act is enabled just for that click and then disabled while the
					// retry runs.
					SetControlText(messageLabel, Module.br<string>(2147689705u));
					SetControlEnabled(act, true);
					ClickButton(act);
					SetControlEnabled(act, false);
				}
				else
				{
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2948575336u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1628972853u)), true);
					}
					if (!isBusy)
					{
						ShowMessageBox(Module.br<string>(1916564329u), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					else
					{
						SetControlEnabled(act, true);
						SetControlText(messageLabel, "");
						// In busy mode the failure is logged and ToggleButton04 is clicked instead
						// of interrupting with a dialog.
						logText = ConcatThreeStrings(logText, Module.bo<string>(4146404497u), GetNewLine());
						ClickButton(ToggleButton04);
					}
					retryCount27 = 0;
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
					SetControlText(speedLabel2, Module.bp<string>(3926238014u));
					SetControlText(percentLabel2, Module.br<string>(4018017296u));
					SetControlText(messageLabel, "");
					SetControlEnabled(act, true);
				}
			}
		}
		catch (Exception ex)
		{
			// On any exception the client reference is cleared and the retry counter reset, so the
			// next attempt starts fresh.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(act, true);
				logText = ConcatThreeStrings(logText, Module.bp<string>(2307489556u), GetNewLine());
				ClickButton(ToggleButton04);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			retryCount27 = 0;
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
			SetControlText(speedLabel2, Module.bp<string>(3926238014u));
			SetControlText(percentLabel2, Module.bq<string>(1855218488u));
			SetControlText(messageLabel, "");
			SetControlEnabled(act, true);
		}
	}

	private void OnSettingsClick(object sender, EventArgs e)
	{
		try
		{
			LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(3503844351u)), Module.bq<string>(758620476u));
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnHelpClick(object sender, EventArgs e)
	{
		try
		{
			LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(303034069u)), Module.br<string>(2203946465u));
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnOpenSiteClick(object sender, EventArgs e)
	{
		try
		{
			StartProcessByName(Module.bp<string>(3471281255u));
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnOpenForumClick(object sender, EventArgs e)
	{
		try
		{
			StartProcessByName(Module.bp<string>(3713176771u));
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// HasMatchingRegistryValues chooses which of two targets is started.
	/// </summary>
	private void OnVersionCheckClick(object sender, EventArgs e)
	{
		try
		{
			if (HasMatchingRegistryValues())
				StartProcessByName(Module.bn<string>(2906655721u));
			else
				StartProcessByName(Module.br<string>(1499711692u));
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnAboutClick(object sender, EventArgs e)
	{
		try
		{
			// When IsWindowsXpOrLater returns true, only a message is shown. Otherwise an external
			// process is started with arguments.
			if (IsWindowsXpOrLater())
				ShowMessageBox(Module.bq<string>(1055400151u), Module.bn<string>(3203847341u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			else
				StartProcessWithArgs(Module.br<string>(4210788213u), Module.bp<string>(3621805009u));
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void OnVerifyClick(object sender, EventArgs e)
	{
		try
		{
			if (HasMatchingRegistryValues())
			{
				ShowMessageBox(Module.bn<string>(1436498992u), Module.bq<string>(1271149589u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				StartProcessByName(Module.bp<string>(294419777u));
			}
			else
				ShowMessage(Module.bp<string>(3772328763u));
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	/// <summary>
	/// Starts the install download, or opens an already downloaded file when the remote copy is not
	/// newer.
	/// </summary>
	private void OnInstallClick2(object sender, EventArgs e)
	{
		try
		{
			// A live webClient means a download is still running, so a second one is refused.
			if (HasWebClient())
			{
				ShowMessageBox(Module.bq<string>(1696411756u), Module.bo<string>(233827514u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			afb();
			// In busy mode a pending cleanup is handled instead of an install. If ResetUi throws,
			// the error is shown and the install continues.
			if (isBusy && needsCleanup)
			{
				try
				{
					ResetUi();
					needsCleanup = false;
					return;
				}
				catch (Exception ex)
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			LoadServerSetting(Module.bq<string>(312976552u));
			if (isBusy && StringEquals(installDirectory2, Module.bn<string>(1609486475u)))
			{
				ClickButton(ToggleButton39);
				return;
			}
			try
			{
				// Matching running processes are killed so they do not hold files in the folder
				// that may be deleted. Any error here is ignored so the install can still go on.
				Process[] processes = GetProcessesByName(Module.bn<string>(2052074651u));
				for (int i = 0; i < processes.Length; i++)
				{
					KillProcess(processes[i]);
				}
			}
			catch (Exception)
			{
			}
			SetControlEnabled(ToggleButton04, false);
			LoadConfigFields(Module.bo<string>(3462850885u));
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2902889455u))))
			{
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1992633153u), fileName)))
				{
					// The existing folder is replaced only when the remote file is newer.
					// Otherwise the local file is reused.
					if (IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(3175722707u), fileName), downloadUrl))
					{
						// In interactive mode the user chooses. No opens the existing file, Yes
						// deletes and recreates the folder, and Cancel or any other answer just
						// re-enables ToggleButton04.
						if (!isBusy && !isPaused)
						{
							DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bq<string>(4042403819u), GetNewLine(), GetNewLine(), Module.bo<string>(71867254u)), Module.bq<string>(1911935178u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
							if (answer == DialogResult.No)
							{
								SetControlEnabled(ToggleButton04, true);
								LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(4151685391u)), fileName);
								return;
							}
							if (answer != DialogResult.Yes)
							{
								SetControlEnabled(ToggleButton04, true);
								return;
							}
							DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2789479102u)), true);
							CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(581284874u)));
						}
						else
						{
							DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3494303466u)), true);
							CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(805625692u)));
						}
					}
					else if (!isBusy)
					{
						SetControlEnabled(ToggleButton04, true);
						LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(1614022778u)), fileName);
						return;
					}
					else
					{
						SetControlEnabled(ToggleButton04, true);
						ClickButton(ToggleButton39);
						return;
					}
				}
				else
				{
					// The folder exists but the expected file does not, so the folder is rebuilt
					// empty.
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(2902889455u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2789479102u)));
				}
			}
			else
			{
				CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3494303466u)));
			}
			// If DownloadFile returns false, the handler stops before any WebClient is created. It
			// logs the failure in busy mode and shows a dialog otherwise.
			if (!DownloadFile(downloadUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(ToggleButton04, true);
					logText = ConcatThreeStrings(logText, Module.bq<string>(450497463u), GetNewLine());
					ClickButton(ToggleButton39);
				}
				else
				{
					ShowMessageBoxFull(ConcatFourStrings(Module.br<string>(2733811933u), GetNewLine(), GetNewLine(), Module.bo<string>(1232373503u)), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bo<string>(3841973908u));
					SetControlEnabled(ToggleButton04, true);
				}
				return;
			}
			WebClient client;
			webClient = client = CreateWebClient();
			try
			{
				// Both handlers are attached before the download starts so that no progress or
				// completion event is missed. The stopwatch starts here because
				// OnDownloadProgress3 computes speed from its elapsed time.
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted21));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgress3));
				StartStopwatch(stopwatch);
				StartFileDownload(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1544098590u), fileName2));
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
			if (isBusy)
			{
				SetControlEnabled(ToggleButton04, true);
				logText = ConcatThreeStrings(logText, Module.bn<string>(2514086215u), GetNewLine());
				ClickButton(ToggleButton39);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// ToggleButton04 is re-enabled on every exception path, whatever the mode.
			SetControlEnabled(ToggleButton04, true);
		}
	}

	/// <summary>
	/// Updates speed, percentage and size labels while a download is in progress. It also records
	/// the total byte count that the completion check relies on.
	/// </summary>
	private void OnDownloadProgress3(object sender, DownloadProgressChangedEventArgs e)
	{
		// The speed is bytes received divided by 1024 and by elapsed seconds, which gives KB per
		// second. For example, 2,097,152 bytes after 4 seconds gives 512.
		speedLabel2.Text = string.Format(Module.br<string>(3973011888u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bo<string>(1301405084u)));
		progressBar2.Value = e.ProgressPercentage;
		// Sizes are shown in megabytes by dividing by 1024 twice. For example, 5,242,880 bytes
		// becomes 5.
		bytesLabel2.Text = string.Format(Module.bq<string>(1410975419u), (e.BytesReceived / 1024d / 1024d).ToString(Module.br<string>(4006765944u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(2161507952u)));
		// Stored on every progress event, so the completion handler compares the file against the
		// last size the server reported.
		totalBytes = e.TotalBytesToReceive;
	}
}
