/*
 * Downloads a tool into a folder under the startup path and runs it, after checking whether an
 * existing copy needs updating. StartDownload6 picks a config by OS bitness and prepares the
 * folder. It then runs the existing copy, asks about an update, or starts an asynchronous download
 * whose link comes from a regex match on the page at sourceUrl. When isBusy is set, prompts are
 * skipped: the flow continues by clicking PageActionButton1, and failures are appended to logText.
 * OnDownloadProgressChanged20 reads the stopwatch that is started just before the download begins.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

public partial class DownloadForm : Form
{
	private void StartDownload6(object sender, EventArgs e)
	{
		// Becomes true only when the version page matches and NeedsUpdate agrees. It stays false
		// when offline, so an existing copy is run without a check.
		bool flag = false;
		WebClient client;
		try
		{
			// This return comes before the button is disabled, so the button's state is left as it
			// was.
			if (HasWebClient())
			{
				ShowMessageBox(Conversions.ToString(bav.ad(3731355809u)), Conversions.ToString(bav.ad(691040174u)), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// The button is re-enabled on each early return below. On the path that starts the
			// download it is left disabled here.
			SetControlEnabled(ViewActionButton8, false);
			if (Is64BitOs())
			{
				LoadConfig(Conversions.ToString(bav.ad(1806949295u)));
			}
			else
			{
				LoadConfig(Conversions.ToString(bav.ad(824851776u)));
			}

			// There are three cases. If the folder is missing, it is created and a download
			// follows. If the folder exists but the target file is missing, the folder is wiped
			// and recreated. If both exist, the update check runs.
			if (!DirectoryExists(JoinPaths(GetStartupPath(), Conversions.ToString(bav.ad(1913334277u)))))
			{
				EnsureDirectory(JoinPaths(GetStartupPath(), Conversions.ToString(bav.ad(440478916u))));
			}
			else if (!FileExists(JoinThreeStrings(GetStartupPath(), Conversions.ToString(bav.ad(3260190173u)), targetPath)))
			{
				DeleteDirectory(JoinPaths(GetStartupPath(), Conversions.ToString(bav.ad(3749547980u))), true);
				EnsureDirectory(JoinPaths(GetStartupPath(), Conversions.ToString(bav.ad(1424495528u))));
			}
			else
			{
				if (IsInternetAvailable())
				{
					// The field and the local hold the same client. The local is disposed in
					// finally, and the field is cleared afterwards.
					webClient = client = CreateWebClient();
					try
					{
						string text = DownloadText(webClient, sourceUrl);
						Match match = MatchText(CreateRegex(Conversions.ToString(bav.ad(156764361u))), text);
						// No match leaves flag false, so the installed copy is treated as current.
						if (IsSuccess(match))
						{
							string target = ObjectToText(match);
							flag = NeedsUpdate(JoinThreeStrings(GetStartupPath(), Conversions.ToString(bav.ad(1665167131u)), targetPath), target);
						}
					}
					finally
					{
						if (client != null)
						{
							DisposeResource(client);
						}
					}
					webClient = null;
				}

				// With no update needed, the existing copy is run interactively. In busy mode the
				// flow moves on through PageActionButton1 instead.
				if (!flag)
				{
					SetControlEnabled(ViewActionButton8, true);
					if (!isBusy)
					{
						RunProcess(JoinPaths(GetStartupPath(), Conversions.ToString(bav.ad(665827656u))), targetPath);
					}
					else
					{
						ClickButton(PageActionButton1);
					}
					return;
				}

				if (!isBusy)
				{
					// Yes falls through to wipe and re-download. No runs the existing copy. Cancel
					// or closing the box returns with the button re-enabled. In busy mode this
					// prompt is skipped and the update proceeds.
					DialogResult dialogResult = ShowMessageBox(JoinFourStrings(Conversions.ToString(bav.ad(209356714u)), GetNewLine(), GetNewLine(), Conversions.ToString(bav.ad(2460137233u))), Conversions.ToString(bav.ad(685437449u)), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult == DialogResult.No)
					{
						SetControlEnabled(ViewActionButton8, true);
						RunProcess(JoinPaths(GetStartupPath(), Conversions.ToString(bav.ad(1186046644u))), targetPath);
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						SetControlEnabled(ViewActionButton8, true);
						return;
					}
				}
				// Clears the old files so the download below writes into an empty folder.
				DeleteDirectory(JoinPaths(GetStartupPath(), Conversions.ToString(bav.ad(1913334277u))), true);
				EnsureDirectory(JoinPaths(GetStartupPath(), Conversions.ToString(bav.ad(1913334277u))));
			}

			// Offline, the user may start a program from the startup path instead. Every answer,
			// and any start error, re-enables the button before returning.
			if (!IsInternetAvailable())
			{
				if (isBusy)
				{
					ResetStatusLabels();
				}
				string message = ConcatStrings(new string[]
				{
					Conversions.ToString(bav.ad(3745728210u)), GetNewLine(), GetNewLine(),
					Conversions.ToString(bav.ad(1235523448u)), GetNewLine(), GetNewLine(),
					Conversions.ToString(bav.ad(583046372u)), GetNewLine(),
					Conversions.ToString(bav.ad(2022836449u)), GetNewLine(),
					Conversions.ToString(bav.ad(331428388u)), GetNewLine(),
					Conversions.ToString(bav.ad(3063587234u)), GetNewLine(),
					Conversions.ToString(bav.ad(3492953640u)), GetNewLine(),
					Conversions.ToString(bav.ad(1959055791u)), GetNewLine(),
					Conversions.ToString(bav.ad(4219668817u)), GetNewLine(),
					Conversions.ToString(bav.ad(2924089520u)), GetNewLine(), GetNewLine(),
					Conversions.ToString(bav.ad(93923504u))
				});
				if (ShowMessageBox(message, Conversions.ToString(bav.ad(580322994u)), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					try
					{
						StartProcessPath(JoinPaths(GetStartupPath(), Conversions.ToString(bav.ad(339322411u))));
						SetControlEnabled(ViewActionButton8, true);
					}
					catch (Exception startError)
					{
						ShowMessageBox(GetExceptionMessage(startError), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						SetControlEnabled(ViewActionButton8, true);
					}
				}
				else
				{
					SetControlEnabled(ViewActionButton8, true);
				}
				return;
			}

			// If this check fails, nothing is downloaded: interactive mode shows an error, and
			// busy mode logs it and moves on.
			if (!DownloadFile(sourceUrl))
			{
				if (!isBusy)
				{
					ShowMessageWithOptions(JoinFourStrings(Conversions.ToString(bav.ad(3937329490u)), GetNewLine(), GetNewLine(), Conversions.ToString(bav.ad(320784548u))), Conversions.ToString(bav.ad(4173034325u)), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Conversions.ToString(bav.ad(4269854521u)));
					SetControlEnabled(ViewActionButton8, true);
				}
				else
				{
					SetControlEnabled(ViewActionButton8, true);
					logText = JoinThreeStrings(logText, Conversions.ToString(bav.ad(1792150989u)), GetNewLine());
					ClickButton(PageActionButton1);
				}
				return;
			}

			webClient = client = CreateWebClient();
			try
			{
				string page = DownloadText(webClient, sourceUrl);
				// A second fetch of the same page uses a different pattern, this one yielding the
				// file's download link.
				Match match2 = MatchText(CreateRegex(Conversions.ToString(bav.ad(3450189647u))), page);
				if (IsSuccess(match2))
				{
					string link = ObjectToText(match2);
					// Handlers are attached and the stopwatch started before the transfer begins,
					// so the first progress event already has an elapsed time.
					AddDownloadCompletedHandler(webClient, OnDownloadCompleted21);
					AddDownloadProgressHandler(webClient, OnDownloadProgressChanged20);
					StartStopwatch(stopwatch);
					DownloadFileAsyncTo(webClient, CreateUri(link), JoinPaths(GetStartupPath(), Conversions.ToString(bav.ad(30272838u))));
				}
			}
			finally
			{
				if (client != null)
				{
					DisposeResource(client);
				}
			}
		}
		catch (Exception ex)
		{
			// Clearing the field lets a later click start again. In busy mode the error is logged
			// and the flow continues, and the button is re-enabled in both modes.
			webClient = null;
			if (!isBusy)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			else
			{
				SetControlEnabled(ViewActionButton8, true);
				logText = JoinThreeStrings(logText, Conversions.ToString(bav.ad(2303186869u)), GetNewLine());
				ClickButton(PageActionButton1);
			}
			SetControlEnabled(ViewActionButton8, true);
		}
	}

	private void OnDownloadProgressChanged20(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed in KB/s is bytes received / 1024 / elapsed seconds. For example, 2,048,000 bytes
		// after 4 s gives 2000 / 4 = 500.
		speedLabel2.Text = string.Format(Conversions.ToString(bav.ad(74200193u)), (GetBytesReceived(e) / 1024.0 / GetElapsed(stopwatch).TotalSeconds).ToString(Conversions.ToString(bav.ad(4069980111u))));
		progressBar2.Value = e.ProgressPercentage;
		Label label2 = percentLabel2;
		int progressPercentage = e.ProgressPercentage;
		label2.Text = progressPercentage.ToString() + Conversions.ToString(bav.ad(2782623254u));
		// Sizes are shown in MB by dividing by 1024 twice. For example, 5,242,880 bytes becomes 5.
		sizeLabel.Text = string.Format(Conversions.ToString(bav.ad(1683735766u)), (e.BytesReceived / 1024.0 / 1024.0).ToString(Conversions.ToString(bav.ad(556354636u))), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Conversions.ToString(bav.ad(2807084084u))));
		totalBytes = e.TotalBytesToReceive;
	}
}
