/*
 * Handles a click that downloads an installer. It refuses while a transfer is running and handles
 * a pending stop request. It then loads a config chosen by system bitness and checks any file
 * already on disk against the download URL. It may ask the user whether to download again or
 * launch the existing file. It confirms the URL can be fetched, then starts the download. A
 * progress handler fills the speed, percent and size labels. When isBusy is set, most outcomes are
 * passed on by clicking cancelButton12 instead of showing dialogs.
 */
using System;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadButtonClick(object sender, EventArgs e)
	{
		try
		{
			// This check runs before the button is disabled, so a click during an active transfer
			// only shows a warning and changes nothing.
			if (IsDownloading())
			{
				ShowMessageBox(Module.bo<string>(1098804129u), Module.bn<string>(1035428424u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			PauseDuringRunAll();
			// With both flags set, the handler resets the UI, clears the stop flag and returns
			// without downloading. If ShowIdleState throws, the error is shown and execution falls
			// through to the normal path.
			if (isBusy && runAllStopRequested)
			{
				try
				{
					ShowIdleState();
					runAllStopRequested = false;
					return;
				}
				catch (Exception ex)
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			LoadGlobalSetting(Module.bo<string>(3728443970u));
			// When busy and the loaded setting matches one particular value, the step is skipped
			// by passing control to cancelButton12.
			if (isBusy && StringEquals(settingValue, Module.br<string>(1203480874u)))
			{
				ClickButton(cancelButton12);
				return;
			}
			// The button stays disabled for the rest of the attempt. Each branch below that ends
			// without starting a download re-enables it.
			SetControlEnabled(downloadButton, false);
			// The two branches mirror each other and differ only in the config key and the string
			// arguments used to build paths.
			if (Is64BitSystem())
			{
				LoadConfig(Module.bn<string>(693882384u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1066752276u), fileName2)))
				{
					// If the local file needs no new download, nothing is fetched. Busy mode moves
					// on through cancelButton12; otherwise the existing installer is launched.
					if (!IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1066752276u), fileName2), downloadUrl2))
					{
						SetControlEnabled(downloadButton, true);
						if (isBusy)
						{
							ClickButton(cancelButton12);
							return;
						}
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(1596121449u)), fileName2);
						return;
					}
					// In busy or paused mode the outdated file is deleted without asking.
					// Otherwise Yes deletes it and downloads again, No launches the existing file,
					// and Cancel or closing the dialog only re-enables the button.
					if (isBusy || isPaused)
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1412482369u), fileName2));
					}
					else
					{
						DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bq<string>(3343766244u), GetNewLine(), GetNewLine(), Module.bp<string>(1618207943u)), Module.bq<string>(1551306061u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetControlEnabled(downloadButton, true);
							LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(1178583865u)), fileName2);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(downloadButton, true);
							return;
						}
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1854818843u), fileName2));
					}
				}
			}
			else
			{
				LoadConfig(Module.br<string>(251234194u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(2521470224u), fileName2)))
				{
					if (!IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1854818843u), fileName2), downloadUrl2))
					{
						SetControlEnabled(downloadButton, true);
						if (isBusy)
						{
							ClickButton(cancelButton12);
							return;
						}
						LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bq<string>(559146667u)), fileName2);
						return;
					}
					if (isBusy || isPaused)
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1763538268u), fileName2));
					}
					else
					{
						DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bp<string>(1946216936u), GetNewLine(), GetNewLine(), Module.bo<string>(2175379095u)), Module.bo<string>(2326882239u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetControlEnabled(downloadButton, true);
							LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(3905238160u)), fileName2);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(downloadButton, true);
							return;
						}
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(2521470224u), fileName2));
					}
				}
			}
			// The URL is fetched before any folder or client work is done. On failure, busy mode
			// appends a line to logText and continues through cancelButton12, while interactive
			// mode shows an error dialog.
			if (!TryFetchContent(downloadUrl2))
			{
				if (isBusy)
				{
					SetControlEnabled(downloadButton, true);
					logText = ConcatThreeStrings(logText, Module.bq<string>(1662010441u), GetNewLine());
					ClickButton(cancelButton12);
				}
				else
				{
					ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(269881678u), GetNewLine(), GetNewLine(), Module.bo<string>(1998328150u)), Module.bn<string>(2859014547u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(2163517495u));
					SetControlEnabled(downloadButton, true);
				}
				return;
			}
			if (!DirectoryExists(downloadsFolder))
			{
				CreateDirectory(downloadsFolder);
			}
			if (Is64BitSystem())
			{
				LoadConfig(Module.bp<string>(2600862819u));
			}
			else
			{
				LoadConfig(Module.bo<string>(1513550527u));
			}
			// Both handlers are attached and the stopwatch started before StartFileDownload, so
			// progress events have a running timer to measure against.
			using (webClient = CreateWebClient())
			{
				AddDownloadFileCompletedHandler(webClient, OnDownloadButtonDownloadCompleted);
				AddDownloadProgressHandler(webClient, OnDownloadButtonDownloadProgress);
				StartStopwatch(downloadTimer);
				StartFileDownload(webClient, CreateUri(downloadUrl2), ConcatThreeStrings(GetStartupPath(), Module.br<string>(1854818843u), fileName2));
			}
		}
		catch (Exception ex)
		{
			// The field is cleared so no reference to the failed client remains. Error routing
			// then matches the failed-fetch branch.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(downloadButton, true);
				logText = ConcatThreeStrings(logText, Module.bq<string>(1662010441u), GetNewLine());
				ClickButton(cancelButton12);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetControlEnabled(downloadButton, true);
			}
		}
	}

	private void OnDownloadButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received divided by 1024 and by elapsed seconds. For example, 2,048,000
		// bytes after 4 seconds gives 500.
		speedLabel.Text = string.Format(Module.bn<string>(1697462786u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bo<string>(900979836u)));
		progressBar.Value = e.ProgressPercentage;
		percentLabel.Text = e.ProgressPercentage.ToString() + Module.br<string>(2897801590u);
		// Sizes are bytes divided by 1024 twice. For example, 5,242,880 bytes shows as 5.
		sizeLabel.Text = string.Format(Module.bo<string>(1795729404u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(1571479037u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(818678890u)));
		totalBytes = e.TotalBytesToReceive;
	}
}
