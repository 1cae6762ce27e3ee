/*
 * Handles one button that either runs a locally stored tool or fetches a fresh copy of it. The
 * click handler picks a configuration and folder by OS bitness and makes sure the tool folder
 * exists. When the tool file is already there, it compares it with a version string scraped from
 * pageUrl, then launches it, asks the user, or prepares a clean folder. When the folder was
 * created or emptied, control falls through to the connectivity and download checks, which start
 * an asynchronous download wired to the progress handler below. The isBusy flag switches most
 * prompts to a silent path that appends to logText and clicks actionButton instead.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class AppConfig : Form
{
	/// <summary>
	/// After cancelButton15 is disabled, every early exit re-enables it, and only the path that
	/// starts the download leaves it disabled. Any exception thrown inside lands in the single
	/// outer catch, including the deliberate one raised when no link is found.
	/// </summary>
	private void OnCancelButton15Click(object sender, EventArgs e)
	{
		WebClient client;
		try
		{
			// When HasWebClient reports true, the handler only shows a warning, and nothing else
			// in it runs.
			if (HasWebClient())
			{
				ShowMessageBoxWithDefault(Module.bq<string>(3431607647u), Module.bp<string>(737251408u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			LoadSetting(Module.bp<string>(770657862u));
			// In a busy run, a matching value of the setting just loaded skips this tool entirely
			// and moves straight on through actionButton.
			if (isBusy && StringEquals(settingValue, Module.bo<string>(2149927561u)))
			{
				PerformButtonClick(actionButton);
				return;
			}
			// Disabled before any dialog or network call, so the button cannot be clicked again
			// while they run.
			SetEnabled(cancelButton15, false);
			// Both branches have the same shape and differ only in the configuration key and path
			// strings used for each bitness.
			if (Is64BitOperatingSystem())
			{
				ReadConfig(Module.bp<string>(3979275520u));
				// There are three cases. With no folder, it is created and the tool is downloaded.
				// With a folder but no tool file, the folder is wiped, recreated and the tool
				// downloaded. With the tool present, it is checked against the online version.
				if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bm<string>(1246763500u))))
				{
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(427774805u)));
				}
				else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bo<string>(173094777u), toolFileName)))
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(3268633948u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(1246763500u)));
				}
				else
				{
					// Stays false when offline or when the version pattern does not match, so a
					// present tool is then treated as current and launched without a download.
					bool isOutdated = false;
					if (IsInternetAvailable())
					{
						webClient = client = CreateWebClient();
						try
						{
							string page = string.Empty;
							page = DownloadString(webClient, pageUrl);
							// The regex match over the downloaded page text yields the online
							// version, and its string form is what IsFileOutdated compares with
							// the local file.
							Match match = MatchRegex(CreateRegex(Module.bm<string>(3124885052u)), page);
							if (IsSuccess(match))
							{
								string onlineVersion = ObjectToString(match);
								isOutdated = IsFileOutdated(JoinThreeStrings(GetStartupPath(), Module.bp<string>(3823433964u), toolFileName), onlineVersion);
							}
						}
						finally
						{
							// The client is disposed even if the page fetch throws, and the field
							// is cleared afterwards. An exception here still skips to the outer
							// catch.
							if (client != null)
							{
								DisposeObject(client);
							}
						}
						webClient = null;
					}
					// In a busy run an outdated tool is replaced without asking: the folder is
					// wiped and recreated, then control falls through to the download steps below.
					if (isOutdated)
					{
						if (isBusy)
						{
							DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(427774805u)), true);
							CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(3574149812u)));
						}
						else
						{
							DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bq<string>(488592186u), GetNewLine(), GetNewLine(), Module.bo<string>(3476248803u)), Module.bm<string>(1066230819u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
							// No keeps the old copy and runs it. Cancel or closing the box returns
							// with nothing changed. Only Yes continues to the wipe-and-download
							// path.
							if (answer == DialogResult.No)
							{
								SetEnabled(cancelButton15, true);
								LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(1885461148u)), toolFileName);
								return;
							}
							if (answer != DialogResult.Yes)
							{
								SetEnabled(cancelButton15, true);
								return;
							}
							DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(3574149812u)), true);
							CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(1246763500u)));
						}
					}
					else if (isBusy)
					{
						// In a busy run a current tool is not launched here; the run just proceeds
						// via actionButton.
						SetEnabled(cancelButton15, true);
						PerformButtonClick(actionButton);
						return;
					}
					else
					{
						SetEnabled(cancelButton15, true);
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(984647468u)), toolFileName);
						return;
					}
				}
			}
			else
			{
				// Same flow as the 64-bit branch, with its own configuration key and path strings.
				ReadConfig(Module.bm<string>(2614990767u));
				if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bm<string>(1246763500u))))
				{
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(427774805u)));
				}
				else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bq<string>(132712765u), toolFileName)))
				{
					DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(1246763500u)), true);
					CreateDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(1331023171u)));
				}
				else
				{
					bool isOutdated = false;
					if (IsInternetAvailable())
					{
						webClient = client = CreateWebClient();
						try
						{
							string page = string.Empty;
							page = DownloadString(webClient, pageUrl);
							Match match = MatchRegex(CreateRegex(Module.bm<string>(3124885052u)), page);
							if (IsSuccess(match))
							{
								string onlineVersion = ObjectToString(match);
								isOutdated = IsFileOutdated(JoinThreeStrings(GetStartupPath(), Module.bm<string>(3622764001u), toolFileName), onlineVersion);
							}
						}
						finally
						{
							if (client != null)
							{
								DisposeObject(client);
							}
						}
						webClient = null;
					}
					if (isOutdated)
					{
						if (isBusy)
						{
							DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(1331023171u)), true);
							CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(3574149812u)));
						}
						else
						{
							DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bp<string>(1382428953u), GetNewLine(), GetNewLine(), Module.bo<string>(3476248803u)), Module.bo<string>(2370817227u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
							if (answer == DialogResult.No)
							{
								SetEnabled(cancelButton15, true);
								LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(1885461148u)), toolFileName);
								return;
							}
							if (answer != DialogResult.Yes)
							{
								SetEnabled(cancelButton15, true);
								return;
							}
							DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(427774805u)), true);
							CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(1246763500u)));
						}
					}
					else if (isBusy)
					{
						SetEnabled(cancelButton15, true);
						PerformButtonClick(actionButton);
						return;
					}
					else
					{
						SetEnabled(cancelButton15, true);
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bp<string>(2554890195u)), toolFileName);
						return;
					}
				}
			}

			// Reached only after the folder has been created or emptied, so the tool must be
			// downloaded. Without a connection, the user is offered an alternative instead.
			if (!IsInternetAvailable())
			{
				if (isBusy)
				{
					// In a busy run the interface is reset before this dialog, which is still
					// shown and waits for an answer.
					ResetInterface();
				}
				if (ShowMessageBoxWithDefault(ConcatStrings(new string[]
				{
					Module.bn<string>(3302448475u), GetNewLine(), GetNewLine(),
					Module.bo<string>(1214387008u), GetNewLine(), GetNewLine(),
					Module.bp<string>(1619840859u), GetNewLine(),
					Module.bq<string>(3027828792u), GetNewLine(),
					Module.bn<string>(2553407177u), GetNewLine(),
					Module.bp<string>(2420859960u), GetNewLine(),
					Module.bq<string>(1674720820u), GetNewLine(),
					Module.bn<string>(3720671676u), GetNewLine(),
					Module.bp<string>(2647405994u), GetNewLine(),
					Module.bn<string>(1925857401u), GetNewLine(), GetNewLine(),
					Module.bn<string>(3527997675u)
				}), Module.bp<string>(1378862225u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					// Yes starts a process from the startup folder. A failure to start is shown as
					// its exception message instead of reaching the outer catch.
					try
					{
						StartProcessByName(JoinStrings(GetStartupPath(), Module.bo<string>(101491131u)));
						SetEnabled(cancelButton15, true);
					}
					catch (Exception ex)
					{
						ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						SetEnabled(cancelButton15, true);
					}
					return;
				}
				SetEnabled(cancelButton15, true);
				return;
			}

			// DownloadFile is given pageUrl, and a false result reports failure. In a busy run
			// this goes silently to logText; otherwise two dialogs appear, the second offering the
			// same alternative as the offline case.
			if (!DownloadFile(pageUrl))
			{
				if (isBusy)
				{
					SetEnabled(cancelButton15, true);
					logText = JoinThreeStrings(logText, Module.bo<string>(1106981539u), GetNewLine());
					PerformButtonClick(actionButton);
					return;
				}
				ShowMessageBoxExtended(JoinFourStrings(Module.bn<string>(2123418097u), GetNewLine(), GetNewLine(), Module.bm<string>(3166861556u)), Module.bm<string>(1927957584u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bn<string>(1663212140u));
				SetEnabled(cancelButton15, true);
				if (ShowMessageBoxWithDefault(ConcatStrings(new string[]
				{
					Module.bm<string>(1562367178u), GetNewLine(), GetNewLine(),
					Module.bq<string>(2146982492u), GetNewLine(),
					Module.bo<string>(2952362160u), GetNewLine(),
					Module.bo<string>(3957852568u), GetNewLine(),
					Module.bq<string>(576502249u), GetNewLine(),
					Module.bo<string>(65689308u), GetNewLine(),
					Module.bn<string>(3720671676u), GetNewLine(),
					Module.bp<string>(2647405994u), GetNewLine(),
					Module.bm<string>(1831989240u), GetNewLine(), GetNewLine(),
					Module.bp<string>(3036522621u)
				}), Module.bo<string>(1688794690u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					try
					{
						StartProcessByName(JoinStrings(GetStartupPath(), Module.bo<string>(101491131u)));
						SetEnabled(cancelButton15, true);
					}
					catch (Exception ex)
					{
						ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
						SetEnabled(cancelButton15, true);
					}
					return;
				}
				SetEnabled(cancelButton15, true);
				return;
			}

			// The download page is fetched again and a second pattern extracts the file link. No
			// match throws InvalidOperationException, so the outer catch reports it like any other
			// error.
			string downloadPage = string.Empty;
			webClient = client = CreateWebClient();
			try
			{
				downloadPage = DownloadString(webClient, pageUrl);
				Match downloadMatch = MatchRegex(CreateRegex(Module.bo<string>(3154032396u)), downloadPage);
				if (IsSuccess(downloadMatch))
				{
					string downloadLink = ObjectToString(downloadMatch);
					// Handlers are attached and the stopwatch started before the download begins,
					// so the first progress event already has a running timer for the speed
					// figure.
					AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCancelButton15DownloadCompleted));
					AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCancelButton15DownloadProgress));
					StartStopwatch(downloadStopwatch);
					StartDownloadFile(webClient, CreateUri(downloadLink), JoinStrings(GetStartupPath(), Module.bn<string>(3268362057u)));
				}
				else
				{
					throw new InvalidOperationException();
				}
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
			// The field is cleared first so no stale client remains. A busy run logs the failure
			// and moves on through actionButton, while an interactive one shows the exception
			// message.
			webClient = null;
			if (isBusy)
			{
				SetEnabled(cancelButton15, true);
				logText = JoinThreeStrings(logText, Module.bq<string>(711926367u), GetNewLine());
				PerformButtonClick(actionButton);
			}
			else
			{
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetEnabled(cancelButton15, true);
		}
	}

	private void OnCancelButton15DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed is bytes received divided by 1024 and by the seconds elapsed since the stopwatch
		// started. For example, 2,097,152 bytes after 4 seconds gives 512 kilobytes per second.
		speedLabel2.Text = string.Format(Module.bm<string>(58457585u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bq<string>(564193050u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(1923648311u);
		// Sizes are shown in megabytes by dividing twice by 1024. For example, 5,242,880 received
		// of 10,485,760 total shows 5 and 10 before formatting.
		bytesLabel2.Text = string.Format(Module.bm<string>(3811306906u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bp<string>(3987058660u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bp<string>(3987058660u)));
		// The total size is kept in a field so it stays available after this event.
		totalBytes = e.TotalBytesToReceive;
	}
}
