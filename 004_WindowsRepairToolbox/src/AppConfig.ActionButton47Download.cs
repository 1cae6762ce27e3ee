/*
 * Downloads a tool with a WebClient, shows its progress on the form and acts on the outcome. The
 * click handler refuses to start while HasWebClient returns true, decides from the existing folder
 * and file whether to launch, replace or fetch, then starts an asynchronous download into the
 * startup folder and keeps the client in the shared webClient field. The progress handler updates
 * the labels and stores the expected size in totalBytes. The completion handler compares that size
 * with the file's length to launch the tool, retry up to twice or report failure. When isBusy is
 * set, outcomes go to logText and control passes on by clicking another button instead of showing
 * dialogs.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using System.Web;
using System.Net;
using System.Drawing.Drawing2D;
using System.Security.Principal;
using Microsoft.VisualBasic.Devices;
using System.Runtime.InteropServices.ComTypes;
using Ionic.Zip;
using Ionic.Crc;
using Ionic.Zlib;
using Ionic;
using System.Management;
public partial class AppConfig : Form
{
	/// <summary>
	/// Clears the shared webClient field first, and the catch block clears it too. A cancelled
	/// download is handled by connection state: without internet an error is shown and a partial
	/// file removed; with internet the partial file is removed and the interface reset when isBusy
	/// is set.
	/// </summary>
	private void OnToolDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			webClient = null;
			ResetStopwatch(downloadStopwatch);
			SetProgressValue(progressBar2, 0);
			SetEnabled(ActionButton42, true);
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBoxWithDefault("21", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (FileExists(JoinThreeStrings(GetStartupPath(), "5", toolFileName)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), "17", toolFileName));
				}
			}
			else
			{
				if (IsCancelled(e) && IsInternetAvailable())
				{
					ShowMessageBoxWithDefault("22", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
					if (FileExists(JoinThreeStrings(GetStartupPath(), "5", toolFileName)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), "18", toolFileName));
					}
					if (isBusy)
					{
						ResetInterface();
					}
				}
				SetControlText(bytesLabel2, "24");
				SetControlText(speedLabel2, "22");
				SetControlText(percentLabel2, "25");
				SetControlText(messageLabel, "");
				// After the labels are reset, a cancelled download stops here, skipping the size
				// check and the retries.
				if (IsCancelled(e))
				{
					return;
				}
				// The download counts as complete only when the file's length equals totalBytes,
				// the last TotalBytesToReceive reported by the progress handler.
				if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), "5", toolFileName))) == totalBytes)
				{
					ActionButton42Retries = 0;
					SetEnabled(ActionButton42, true);
					if (!isBusy)
					{
						LaunchProcess(JoinStrings(GetStartupPath(), "20"), toolFileName);
					}
					else
					{
						PerformButtonClick(ActionButton47);
					}
					return;
				}
				// A first short file raises ActionButton42Retries from 0 to 1 and a second from 1
				// to 2. A third short file skips this block, is reported as failed, and the
				// counter goes back to 0.
				if (ActionButton42Retries < 2)
				{
					ActionButton42Retries++;
					if (DirectoryExists(JoinStrings(GetStartupPath(), "19")))
					{
						DeleteDirectory(JoinStrings(GetStartupPath(), "4"), true);
					}
					SetControlText(messageLabel, "28");
					SetEnabled(ActionButton42, true);
					// Re-clicking restarts the download; the button is disabled again only if
					// HasWebClient then returns true.
					PerformButtonClick(ActionButton42);
					if (HasWebClient())
					{
						SetEnabled(ActionButton42, false);
					}
					return;
				}
				if (DirectoryExists(JoinStrings(GetStartupPath(), "1")))
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), "19"), true);
				}
				// With isBusy set, the failure is appended to logText and control passes to
				// ActionButton47 instead of a dialog.
				if (!isBusy)
				{
					ShowMessageBoxWithDefault("26", "27", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				else
				{
					SetEnabled(ActionButton42, true);
					SetControlText(messageLabel, "");
					logText = JoinThreeStrings(logText, "30", GetNewLine());
					PerformButtonClick(ActionButton47);
				}
				ActionButton42Retries = 0;
			}
			// Reached after the no-connection cancel branch and after the final failed retry; the
			// earlier returns skip this reset.
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, "10");
			SetControlText(speedLabel2, "29");
			SetControlText(percentLabel2, "23");
			SetControlText(messageLabel, "");
			SetEnabled(ActionButton42, true);
		}
		catch (Exception ex)
		{
			webClient = null;
			// With isBusy set, an exception is logged and the sequence continues; otherwise it is
			// shown and the interface reset as on the failure path.
			if (isBusy)
			{
				SetEnabled(ActionButton42, true);
				logText = JoinThreeStrings(logText, "37", GetNewLine());
				PerformButtonClick(ActionButton47);
			}
			else
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ActionButton42Retries = 0;
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, "10");
				SetControlText(speedLabel2, "36");
				SetControlText(percentLabel2, "38");
				SetControlText(messageLabel, "");
				SetEnabled(ActionButton42, true);
			}
		}
	}

	private void OnToolDownloadClick(object sender, EventArgs e)
	{
		// The prompt appears only when the status label differs from the given text and isBusy is
		// clear. Yes starts an external process, Cancel stops, and No falls through to the
		// download.
		if (StringNotEquals(GetControlText(messageLabel), "51") && !isBusy)
		{
			DialogResult answer = ShowMessageBoxWithDefault(ConcatStrings(new string[] { "56", GetNewLine(), GetNewLine(), "57", GetNewLine(), GetNewLine(), "58", GetNewLine(), "59" }), "70", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			if (answer == DialogResult.Yes)
			{
				SetEnabled(ActionButton47, true);
				try
				{
					StartProcessWithArguments("52", "53");
				}
				catch (Exception ex)
				{
					ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				return;
			}
			if (answer == DialogResult.Cancel)
			{
				SetEnabled(ActionButton47, true);
				return;
			}
		}
		try
		{
			// Only one download runs at a time, so a warning is shown and nothing starts when
			// HasWebClient returns true.
			if (HasWebClient())
			{
				ShowMessageBoxWithDefault("24", "76", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			LoadSetting("61");
			// When isBusy is set and the loaded setting matches, this tool is skipped by clicking
			// downloadButton.
			if (isBusy && StringEquals(settingValue, "62"))
			{
				PerformButtonClick(downloadButton);
				return;
			}
			SetEnabled(ActionButton47, false);
			ReadConfig("61");
			// An up-to-date file is launched, or skipped when isBusy is set. An outdated one is
			// replaced, silently when isBusy is set and otherwise after confirmation. A folder
			// without the file has a directory under the startup path deleted and recreated.
			if (DirectoryExists(JoinStrings(GetStartupPath(), "2")))
			{
				if (FileExists(JoinStrings(GetStartupPath(), "5")))
				{
					if (!IsFileOutdated(JoinStrings(GetStartupPath(), "5"), downloadUrl))
					{
						SetEnabled(ActionButton47, true);
						if (!isBusy)
						{
							LaunchProcess(JoinStrings(GetStartupPath(), "2"), "73");
						}
						else
						{
							PerformButtonClick(downloadButton);
						}
						return;
					}
					if (isBusy)
					{
						DeleteDirectory(JoinStrings(GetStartupPath(), "2"), true);
						CreateDirectory(JoinStrings(GetStartupPath(), "2"));
					}
					else
					{
						// Yes replaces the folder, No launches the existing copy, and Cancel or
						// closing the dialog only re-enables the button.
						DialogResult update = ShowMessageBoxWithDefault(JoinFourStrings("63", GetNewLine(), GetNewLine(), "64"), "65", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (update == DialogResult.No)
						{
							SetEnabled(ActionButton47, true);
							LaunchProcess(JoinStrings(GetStartupPath(), "71"), "72");
							return;
						}
						if (update != DialogResult.Yes)
						{
							SetEnabled(ActionButton47, true);
							return;
						}
						DeleteDirectory(JoinStrings(GetStartupPath(), "2"), true);
						CreateDirectory(JoinStrings(GetStartupPath(), "2"));
					}
				}
				else
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), "49"), true);
					CreateDirectory(JoinStrings(GetStartupPath(), "49"));
				}
			}
			else
			{
				CreateDirectory(JoinStrings(GetStartupPath(), "2"));
			}
			// A false result from DownloadFile stops here before any client is created; it is
			// logged when isBusy is set and shown otherwise.
			if (!DownloadFile(downloadUrl))
			{
				if (isBusy)
				{
					SetEnabled(ActionButton47, true);
					logText = JoinThreeStrings(logText, "74", GetNewLine());
					PerformButtonClick(downloadButton);
				}
				else
				{
					ShowMessageBoxExtended(JoinFourStrings("66", GetNewLine(), GetNewLine(), "67"), "68", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "69");
					SetEnabled(ActionButton47, true);
				}
				return;
			}
			WebClient client = webClient = CreateWebClient();
			try
			{
				// Handlers are attached before the download starts so no progress or completion
				// event fires unobserved.
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnActionButton47DownloadCompleted));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnToolDownloadProgress));
				// The stopwatch starts right before the transfer so the progress handler's elapsed
				// time covers only the download.
				StartStopwatch(downloadStopwatch);
				StartDownloadFile(webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), "5"));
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
				SetEnabled(ActionButton47, true);
				logText = JoinThreeStrings(logText, "77", GetNewLine());
				PerformButtonClick(downloadButton);
				SetEnabled(ActionButton47, true);
			}
			else
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetEnabled(ActionButton47, true);
			}
		}
	}

	private void OnToolDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is the average since the stopwatch started, in units of 1024×1024 bytes:
		// 10,485,760 bytes after 4 seconds gives 10 / 4 = 2.50MB/s.
		speedLabel2.Text = string.Format("{0}MB/s", (GetBytesReceived(e) / 1024.0 / 1024.0 / GetElapsed(downloadStopwatch).TotalSeconds).ToString("0.00"));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
		// Sizes use up to two decimals, so 1,572,864 of 3,145,728 bytes shows as 1.5MB / 3MB.
		bytesLabel2.Text = string.Format("{0}MB / {1}MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("0.##"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.##"));
		// Kept for the completion handler, which compares it with the downloaded file's length.
		totalBytes = e.TotalBytesToReceive;
	}
}
