/*
 * Runs the form's start-download handler: it checks for an existing client, prepares a folder
 * under the startup path, and asks the user or reuses an existing file when no newer remote copy
 * exists. It then starts an asynchronous WebClient download that UpdateProgress reports on. When
 * isBusy is set, the handler avoids dialogs: it appends to logText and clicks cancelButton9
 * instead. startButton14 is disabled during setup and re-enabled on each exit path that does not
 * start a download.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void StartDownload5(object sender, EventArgs e)
	{
		try
		{
			// When HasWebClient reports true, the handler only shows a warning and does nothing
			// else.
			if (HasWebClient())
			{
				ShowMessageBox(Module.bq<string>(1696411756u), Module.bq<string>(4293810142u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			afb();
			// When isBusy and needsCleanup are both set, this call only resets the UI and clears
			// the flag. If ResetUi throws, the error is shown and the handler falls through to the
			// normal start path.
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
			LoadServerSetting(Module.bp<string>(1271663850u));
			// A busy run whose installDirectory2 matches this value is cancelled before any folder
			// or file is touched.
			if (isBusy && StringEquals(installDirectory2, Module.bo<string>(3919553673u)))
			{
				ClickButton(cancelButton9);
				return;
			}
			// The button stays disabled from here on, so every early return below must re-enable
			// it.
			SetControlEnabled(startButton14, false);
			// Both branches do the same steps, but each uses its own folder, file and config keys,
			// so a change to one branch usually needs the same change in the other.
			if (Is64BitOperatingSystem())
			{
				LoadConfigFields(Module.bn<string>(3707176329u));
				if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(1073373399u))))
				{
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3203448839u)));
				}
				else if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(1372418005u))))
				{
					// If the remote file is not newer, nothing is downloaded. A busy run is
					// cancelled; otherwise the file already on disk is launched.
					if (!IsRemoteFileNewer(ConcatStrings(GetStartupPath(), Module.bn<string>(1372418005u)), downloadUrl))
					{
						SetControlEnabled(startButton14, true);
						if (isBusy)
						{
							ClickButton(cancelButton9);
						}
						else
						{
							LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(3868147939u)), Module.bo<string>(1609862881u));
						}
						return;
					}
					// Busy or paused runs skip the prompt and wipe the folder unattended.
					if (isBusy || isPaused)
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1073373399u)), true);
						CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3203448839u)));
					}
					else
					{
						DialogResult dialogResult = ShowMessageBox(ConcatFourStrings(Module.bn<string>(3183806291u), GetNewLine(), GetNewLine(), Module.bp<string>(3428980871u)), Module.bq<string>(1911935178u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						// No launches the existing file without downloading. Cancel, or any other
						// result, just restores the button. Only Yes wipes and recreates the
						// folder.
						if (dialogResult == DialogResult.No)
						{
							SetControlEnabled(startButton14, true);
							LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(4034461384u)), Module.bo<string>(1609862881u));
							return;
						}
						if (dialogResult != DialogResult.Yes)
						{
							SetControlEnabled(startButton14, true);
							return;
						}
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1073373399u)), true);
						CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3868147939u)));
					}
				}
				else
				{
					// The folder exists but the expected file does not, so the folder is wiped and
					// recreated empty.
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(4034461384u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3868147939u)));
				}
			}
			else
			{
				LoadConfigFields(Module.bn<string>(1631464466u));
				if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3467371861u))))
				{
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3868147939u)));
				}
				else if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(3193506356u))))
				{
					if (!IsRemoteFileNewer(ConcatStrings(GetStartupPath(), Module.bp<string>(692621077u)), downloadUrl))
					{
						SetControlEnabled(startButton14, true);
						if (isBusy)
						{
							ClickButton(cancelButton9);
						}
						else
						{
							LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(3203448839u)), Module.bn<string>(101886204u));
						}
						return;
					}
					if (isBusy || isPaused)
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(4034461384u)), true);
						CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(4034461384u)));
					}
					else
					{
						DialogResult dialogResult2 = ShowMessageBox(ConcatFourStrings(Module.bq<string>(4042403819u), GetNewLine(), GetNewLine(), Module.bp<string>(3428980871u)), Module.bn<string>(2406666908u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (dialogResult2 == DialogResult.No)
						{
							SetControlEnabled(startButton14, true);
							LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(3203448839u)), Module.bo<string>(3962940702u));
							return;
						}
						if (dialogResult2 != DialogResult.Yes)
						{
							SetControlEnabled(startButton14, true);
							return;
						}
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(4034461384u)), true);
						CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(4034461384u)));
					}
				}
				else
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3868147939u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(3203448839u)));
				}
			}
			if (Is64BitOperatingSystem())
			{
				LoadConfigFields(Module.br<string>(1659780477u));
				// A false result from DownloadFile stops the handler before any WebClient is
				// created. Busy runs log and cancel; interactive runs get an error dialog.
				if (!DownloadFile(downloadUrl))
				{
					if (isBusy)
					{
						SetControlEnabled(startButton14, true);
						logText = ConcatThreeStrings(logText, Module.bq<string>(2635829907u), GetNewLine());
						ClickButton(cancelButton9);
					}
					else
					{
						ShowMessageBoxFull(ConcatFourStrings(Module.bn<string>(115948521u), GetNewLine(), GetNewLine(), Module.bp<string>(3625190506u)), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bp<string>(888830712u));
						SetControlEnabled(startButton14, true);
					}
					return;
				}
			}
			else
			{
				LoadConfigFields(Module.bp<string>(1418307625u));
				if (!DownloadFile(downloadUrl))
				{
					if (isBusy)
					{
						SetControlEnabled(startButton14, true);
						logText = ConcatThreeStrings(logText, Module.bo<string>(1471039801u), GetNewLine());
						ClickButton(cancelButton9);
					}
					else
					{
						ShowMessageBoxFull(ConcatFourStrings(Module.bo<string>(2618590699u), GetNewLine(), GetNewLine(), Module.bo<string>(1232373503u)), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bo<string>(1068779598u));
						SetControlEnabled(startButton14, true);
					}
					return;
				}
			}
			WebClient client;
			if (Is64BitOperatingSystem())
			{
				LoadConfigFields(Module.bq<string>(174551577u));
				// The client is stored in the webClient field so other members can reach the
				// running download. The local copy is what the finally block acts on.
				webClient = client = CreateWebClient();
				try
				{
					// The completion and progress handlers are attached before the download
					// starts, and the stopwatch starts just before it. This keeps the elapsed time
					// that UpdateProgress divides by aligned with the first received bytes.
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted8));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(UpdateProgress));
					StartStopwatch(stopwatch);
					StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bp<string>(3882948666u)));
				}
				finally
				{
					if (client != null)
					{
						DisposeObject(client);
					}
				}
			}
			else
			{
				LoadConfigFields(Module.bn<string>(1631464466u));
				webClient = client = CreateWebClient();
				try
				{
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted8));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(UpdateProgress));
					StartStopwatch(stopwatch);
					StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.br<string>(3677873577u)));
				}
				finally
				{
					if (client != null)
					{
						DisposeObject(client);
					}
				}
			}
		}
		catch (Exception ex)
		{
			// Any failure clears webClient, so later checks do not see a client left over from a
			// failed start.
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(startButton14, true);
				logText = ConcatThreeStrings(logText, Module.bq<string>(2635829907u), GetNewLine());
				ClickButton(cancelButton9);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetControlEnabled(startButton14, true);
			}
		}
	}

	private void UpdateProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed in KB/s is bytes received divided by 1024 and by elapsed seconds. For example,
		// 2,097,152 bytes after 4 s gives 2048 / 4 = 512. With zero elapsed seconds, the double
		// division yields infinity or NaN rather than throwing.
		speedLabel2.Text = string.Format(Module.bp<string>(1219701457u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bp<string>(3671370869u)));
		// ProgressPercentage comes from WebClient in the range 0 to 100, which matches the
		// progress bar's default range.
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(963252592u);
		// Both sizes are converted to MB by dividing twice by 1024. For example, 5,242,880 bytes
		// shows as 5. WebClient reports TotalBytesToReceive as -1 when the length is unknown, and
		// that value is shown and stored unchanged.
		bytesLabel2.Text = string.Format(Module.bo<string>(381578737u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bp<string>(2671074553u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(2161507952u)));
		// The total is kept in totalBytes on every progress event, so it always holds the most
		// recent value reported.
		totalBytes = e.TotalBytesToReceive;
	}
}
