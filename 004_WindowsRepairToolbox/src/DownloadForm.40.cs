/*
 * Downloads a file into a folder under the startup path and then launches it or hands it on, using
 * a click handler plus the progress and completion handlers of that transfer. The click handler
 * decides between reusing a local copy, replacing it after asking, or fetching it fresh with
 * TryDownloadFile. Progress events fill the labels and record totalBytes, which the completion
 * handler compares with the file size on disk. All three handlers share isBusy2, retryCount54,
 * totalBytes, webClient and logText. When isBusy2 is set, most outcomes are appended to logText
 * and control moves on by clicking actionButton6 rather than waiting on the user.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadClick6(object sender, EventArgs e)
	{
		DialogResult DR = default(DialogResult);
		try
		{
			// When IsClientActive is true, the handler shows a warning and does nothing else.
			if (IsClientActive())
			{
				ShowMessage(Module.bw<string>(2470657458u), Module.bu<string>(387575809u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			ajd();
			// With isBusy2 and isInstallPending both set, the click only resets the interface and
			// clears the pending flag. If the reset throws, the error is shown and the steps below
			// still run.
			if (isBusy2 && isInstallPending)
			{
				try
				{
					ResetInterface();
					isInstallPending = false;
					return;
				}
				catch (Exception ex)
				{
					ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			LoadGlobalSetting(Module.bs<string>(297140149u));
			// In busy mode, when installPath matches a fixed value, this download is skipped and
			// control goes straight to actionButton6.
			if (isBusy2 && StringsEqual(installPath, Module.bt<string>(1650662051u)))
			{
				ClickButton(actionButton6);
				return;
			}
			// ExportListButton stays disabled from here on. Exits that hand off to actionButton6
			// after a cached copy or a started download leave it disabled; the other exits
			// re-enable it.
			SetControlEnabled(ExportListButton, false);
			LoadSettingsFromXml(Module.bs<string>(297140149u));
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(3644625550u))))
			{
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1663264199u), fileName)))
				{
					// When IsRemoteSizeLarger is false, the local copy is kept. It is launched
					// when idle, or passed to actionButton6 in busy mode.
					if (!IsRemoteSizeLarger(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(1785710816u), fileName), downloadUrl))
					{
						if (!isBusy2)
						{
							SetControlEnabled(ExportListButton, true);
							LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(1088617512u)), fileName);
							return;
						}
						isBusy2 = true;
						ClickButton(actionButton6);
						return;
					}
					// An outdated copy while idle and not paused leads to a prompt. No launches
					// the old copy, Cancel (any result but Yes) only re-enables the button, and
					// Yes deletes the folder and recreates one before downloading.
					if (!isBusy2 && !isPaused)
					{
						DR = ShowMessage(ConcatFourStrings(Module.bw<string>(2548537028u), GetNewLine(), GetNewLine(), Module.bv<string>(1570564510u)), Module.bu<string>(3037549820u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (DR == DialogResult.No)
						{
							SetControlEnabled(ExportListButton, true);
							LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bv<string>(1088617512u)), fileName);
							return;
						}
						if (DR != DialogResult.Yes)
						{
							SetControlEnabled(ExportListButton, true);
							return;
						}
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(1088617512u)), true);
						CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bt<string>(441180144u)));
					}
					else
					{
						// In busy or paused mode, the outdated folder is replaced without asking.
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(1088617512u)), true);
						CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bv<string>(1088617512u)));
					}
				}
			}
			else
			{
				// When the checked folder is missing, a folder is created before downloading. If
				// the folder exists but the file does not, the code goes on to the download with
				// no folder step.
				CreateDirectoryPath(ConcatStrings(GetStartupPath(), Module.bt<string>(441180144u)));
			}
			if (TryDownloadFile(downloadUrl))
			{
				ClickButton(actionButton6);
				return;
			}
			// On a failed download, an idle user gets a message box. In busy mode a line is
			// appended to logText and the sequence continues through actionButton6.
			if (!isBusy2)
			{
				ShowMessageWithOptions(ConcatFourStrings(Module.bu<string>(660156151u), GetNewLine(), GetNewLine(), Module.bu<string>(1484106583u)), Module.bu<string>(1940329112u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bw<string>(1885092628u));
				SetControlEnabled(ExportListButton, true);
				return;
			}
			SetControlEnabled(ExportListButton, true);
			logText = ConcatThreeStrings(logText, Module.bv<string>(3622166386u), GetNewLine());
			ClickButton(actionButton6);
		}
		catch (Exception ex2)
		{
			// Any exception drops the webClient reference, and in both branches ExportListButton
			// ends up enabled.
			webClient = null;
			if (!isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				SetControlEnabled(ExportListButton, true);
				logText = ConcatThreeStrings(logText, Module.bw<string>(1383195864u), GetNewLine());
				ClickButton(actionButton6);
			}
			SetControlEnabled(ExportListButton, true);
		}
	}

	/// <summary>
	/// Speed is bytes received / 1024 / elapsed seconds on stopwatch. For example, 2,097,152 bytes
	/// after 4 s shows 512. Sizes are bytes / 1024 / 1024, so 5,242,880 bytes shows 5.
	/// </summary>
	private void OnDownloadProgressChanged47(object sender, DownloadProgressChangedEventArgs e)
	{
		speedLabel2.Text = string.Format(Module.bs<string>(2467724074u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(592865034u)));
		progressBar2.Value = e.ProgressPercentage;
		// Kept so the completion handler can check the file on disk against the size reported
		// during the transfer.
		totalBytes = e.TotalBytesToReceive;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bt<string>(2210687370u);
		sizeLabel.Text = string.Format(Module.bt<string>(838233146u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bt<string>(417742439u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bt<string>(417742439u)));
	}

	private void OnDownloadCompleted43(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The client, stopwatch, progress bar and button are reset first, so every outcome
			// below starts from an idle display.
			webClient = null;
			ResetStopwatch(stopwatch);
			SetProgressBarValue(progressBar2, 0);
			SetControlEnabled(ExportListButton, true);
			// On cancellation, the message and icon depend on CanReachInternet. A partial file is
			// deleted if present, and busy mode also resets the interface.
			if (IsAsyncCancelled(e))
			{
				if (CanReachInternet())
				{
					ShowMessage(Module.bt<string>(888336489u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3200374040u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3200374040u), fileName));
					}
					if (isBusy2)
					{
						ResetInterface();
					}
				}
				else
				{
					ShowMessage(Module.bw<string>(1226010531u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(1785710816u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(630350718u), fileName));
					}
					if (isBusy2)
					{
						ResetInterface();
					}
				}
			}
			SetControlText(sizeLabel, Module.bt<string>(2800523112u));
			SetControlText(speedLabel2, Module.bw<string>(3638864962u));
			SetControlText(percentLabel2, Module.bs<string>(718597002u));
			if (isBusy2)
			{
				SetControlText(statusGroup, Module.bu<string>(1755750586u));
			}
			else
			{
				SetControlText(statusGroup, Module.bu<string>(386097379u));
			}
			// Cancelled transfers stop here, once the labels have been reset.
			if (IsAsyncCancelled(e))
			{
				return;
			}
			// A download counts as complete only when its size on disk equals totalBytes from the
			// last progress event. It is then launched when idle, or passed to actionButton6 when
			// busy.
			if (GetFileSize(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(3200374040u), fileName))) == totalBytes)
			{
				SetControlEnabled(ExportListButton, true);
				if (isBusy2)
				{
					ClickButton(actionButton6);
				}
				else
				{
					LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(441180144u)), fileName);
				}
				return;
			}
			// A size mismatch allows two retries. retryCount54 goes from 0 to 1 and then from 1 to
			// 2, and at 2 the code falls through to failure. Each retry deletes a folder if it
			// exists and clicks ExportListButton.
			if (retryCount54 < 2)
			{
				retryCount54++;
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bu<string>(1574079639u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bu<string>(1574079639u)), true);
				}
				SetControlText(statusGroup, Module.bs<string>(4219804584u));
				SetControlEnabled(ExportListButton, true);
				ClickButton(ExportListButton);
				return;
			}
			// Once retries are used up, the folder is removed and the failure is logged (busy) or
			// shown (idle).
			if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(3644625550u))))
			{
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bw<string>(3644625550u)), true);
			}
			if (isBusy2)
			{
				SetControlEnabled(ExportListButton, true);
				SetControlText(statusGroup, Module.bs<string>(459547238u));
				logText = ConcatThreeStrings(logText, Module.bv<string>(3622166386u), GetNewLine());
				ClickButton(actionButton6);
			}
			else
			{
				ShowMessage(Module.bw<string>(2643726270u), Module.bs<string>(3446774688u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// The counter is reset so the next download starts again with two retries.
			retryCount54 = 0;
			SetProgressBarValue(progressBar2, 0);
			SetControlEnabled(ExportListButton, true);
			SetControlText(sizeLabel, Module.bu<string>(2946147615u));
			SetControlText(speedLabel2, Module.bs<string>(42642713u));
			SetControlText(percentLabel2, Module.bu<string>(4042727670u));
			if (isBusy2)
			{
				SetControlText(statusGroup, Module.bt<string>(2655244739u));
			}
			else
			{
				// When idle, ExportListButton is clicked again after the failure has been shown.
				ClickButton(ExportListButton);
			}
		}
		catch (Exception ex4)
		{
			// On an exception while idle, the counter is reset. In busy mode the error is logged
			// and the sequence moves on; either way the display is cleared.
			webClient = null;
			if (!isBusy2)
			{
				ShowMessage(GetExceptionMessage(ex4), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				retryCount54 = 0;
			}
			else
			{
				SetControlEnabled(ExportListButton, true);
				logText = ConcatThreeStrings(logText, Module.bw<string>(1383195864u), GetNewLine());
				ClickButton(actionButton6);
			}
			SetProgressBarValue(progressBar2, 0);
			SetControlText(sizeLabel, Module.bt<string>(2800523112u));
			SetControlText(speedLabel2, Module.bw<string>(3638864962u));
			SetControlText(percentLabel2, Module.bv<string>(3663837993u));
			SetControlText(statusGroup, Module.bs<string>(789280257u));
			SetControlEnabled(ExportListButton, true);
		}
	}
}
