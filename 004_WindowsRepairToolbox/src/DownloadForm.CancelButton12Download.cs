/*
 * Handles a click on cancelButton12, which fetches a file named by fileName2 from downloadUrl2 and
 * then installs it. It first deals with run-all states. If a local copy already exists, it
 * compares that copy's version with a version read from a web page. Based on that result, it
 * either launches the existing copy or deletes it and downloads again. The download itself runs
 * asynchronously on a WebClient, and OnCancelButton12DownloadProgress updates the speed, percent
 * and size labels from a stopwatch that is started just before the transfer begins.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{

	private void OnCancelButton12Click(object sender, EventArgs e)
	{
		WebClient client;
		DialogResult answer;
		try
		{
			// A download already in progress blocks a second one, so the user gets a warning and
			// nothing else changes.
			if (this.IsDownloading())
			{
				ShowMessageBox(Module.bo<string>(1098804129u), Module.bn<string>(1035428424u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			this.PauseDuringRunAll();
			// While run-all is busy and a stop was requested, the form returns to idle and clears
			// the flag so the next click starts fresh. If ShowIdleState throws, the error is shown
			// and the handler carries on below.
			if (this.isBusy && this.runAllStopRequested)
			{
				try
				{
					this.ShowIdleState();
					this.runAllStopRequested = false;
					return;
				}
				catch (Exception idleError)
				{
					ShowMessageBox(GetExceptionMessage(idleError), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
			}
			// LoadGlobalSetting fills settingValue. During run-all, a match with the compared
			// value skips this item by clicking cancelButton8, which advances to the next step.
			LoadGlobalSetting(Module.bn<string>(4034654995u));
			if (this.isBusy && StringEquals(DownloadForm.settingValue, Module.bo<string>(3348794279u)))
			{
				ClickButton(this.cancelButton8);
				return;
			}
			// Disabling the button stops a second click while this one runs. Every early return
			// below enables it again.
			SetControlEnabled(this.cancelButton12, false);
			if (Is64BitSystem())
			{
				this.LoadConfig(Module.br<string>(57105532u));
				// The version check runs only when a local copy exists. Without one, the flow goes
				// straight to the download below.
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1066752276u), this.fileName2)))
				{
					bool updateAvailable = false;
					// updateAvailable stays false when there is no connection or when the regex
					// finds no version, so in those cases the existing copy is launched rather
					// than replaced.
					if (IsInternetAvailable())
					{
						this.webClient = client = CreateWebClient();
						try
						{
							string versionText = DownloadText(this.webClient, Module.bq<string>(801730726u));
							Match versionMatch = MatchRegex(CreateRegex(Module.bn<string>(4100643201u)), versionText);
							if (IsGroupSuccess(versionMatch))
							{
								string remoteVersion = ObjectToText(versionMatch);
								updateAvailable = this.IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(2521470224u), this.fileName2), remoteVersion);
							}
						}
						finally
						{
							if (client != null)
							{
								DisposeObject(client);
							}
						}
						this.webClient = null;
					}
					// When no update is needed, run-all moves on through cancelButton8, while an
					// interactive click launches the copy already on disk.
					if (!updateAvailable)
					{
						if (this.isBusy)
						{
							SetControlEnabled(this.cancelButton12, true);
							ClickButton(this.cancelButton8);
							return;
						}
						SetControlEnabled(this.cancelButton12, true);
						this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(1596121449u)), this.fileName2);
						return;
					}
					// The question is asked only when neither busy nor paused, otherwise the old
					// copy is deleted and replaced without asking. Yes falls through to deletion,
					// No launches the existing copy, and Cancel or closing the box just re-enables
					// the button.
					if (!this.isBusy && !this.isPaused)
					{
						answer = ShowMessageBox(ConcatFourStrings(Module.bp<string>(1946216936u), GetNewLine(), GetNewLine(), Module.bo<string>(2175379095u)), Module.bp<string>(743517295u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetControlEnabled(this.cancelButton12, true);
							this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(1596121449u)), this.fileName2);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(this.cancelButton12, true);
							return;
						}
					}
					// The old file is removed so the download below writes a fresh copy.
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1066752276u), this.fileName2));
				}
			}
			else
			{
				// This branch repeats the version check and prompt for systems where Is64BitSystem
				// is false, using different config and path strings.
				this.LoadConfig(Module.bo<string>(502340459u));
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1412482369u), this.fileName2)))
				{
					bool needsDownload = false;
					if (IsInternetAvailable())
					{
						this.webClient = client = CreateWebClient();
						try
						{
							string versionText = DownloadText(this.webClient, Module.bo<string>(779798946u));
							Match versionMatch = MatchRegex(CreateRegex(Module.bn<string>(4100643201u)), versionText);
							if (IsGroupSuccess(versionMatch))
							{
								string remoteVersion = ObjectToText(versionMatch);
								needsDownload = this.IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1066752276u), this.fileName2), remoteVersion);
							}
						}
						finally
						{
							if (client != null)
							{
								DisposeObject(client);
							}
						}
						this.webClient = null;
					}
					if (!needsDownload)
					{
						if (this.isBusy)
						{
							SetControlEnabled(this.cancelButton12, true);
							ClickButton(this.cancelButton8);
							return;
						}
						SetControlEnabled(this.cancelButton12, true);
						this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(3905238160u)), this.fileName2);
						return;
					}
					if (!this.isBusy && !this.isPaused)
					{
						answer = ShowMessageBox(ConcatFourStrings(Module.bn<string>(2486717081u), GetNewLine(), GetNewLine(), Module.bn<string>(1963688412u)), Module.bn<string>(1084904516u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetControlEnabled(this.cancelButton12, true);
							this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(1178583865u)), this.fileName2);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(this.cancelButton12, true);
							return;
						}
					}
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1854818843u), this.fileName2));
				}
			}
			// The download target folder is created if missing.
			if (!DirectoryExists(DownloadForm.downloadsFolder))
			{
				CreateDirectory(DownloadForm.downloadsFolder);
			}
			// TryFetchContent checks that the URL can be reached before any transfer starts. On
			// failure, run-all appends a log line and advances; otherwise an error box is shown.
			if (!TryFetchContent(this.downloadUrl2))
			{
				if (this.isBusy)
				{
					SetControlEnabled(this.cancelButton12, true);
					this.logText = ConcatThreeStrings(this.logText, Module.br<string>(3796105463u), GetNewLine());
					ClickButton(this.cancelButton8);
					return;
				}
				ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(269881678u), GetNewLine(), GetNewLine(), Module.br<string>(3021801945u)), Module.bp<string>(561600378u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bn<string>(3843840158u));
				SetControlEnabled(this.cancelButton12, true);
				return;
			}
			if (Is64BitSystem())
			{
				this.LoadConfig(Module.bn<string>(2915580170u));
				this.webClient = client = CreateWebClient();
				try
				{
					// Both handlers are attached before the download starts so no event is missed.
					// OnCancelButton12DownloadCompleted continues the work after the file arrives.
					AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnCancelButton12DownloadCompleted));
					AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnCancelButton12DownloadProgress));
					// The stopwatch is started here because the progress handler divides by its
					// elapsed time to get speed.
					StartStopwatch(this.downloadTimer);
					StartFileDownload(this.webClient, CreateUri(this.downloadUrl2), ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1412482369u), this.fileName2));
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
				this.LoadConfig(Module.bo<string>(502340459u));
				this.webClient = client = CreateWebClient();
				try
				{
					AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnCancelButton12DownloadCompleted));
					AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnCancelButton12DownloadProgress));
					StartStopwatch(this.downloadTimer);
					StartFileDownload(this.webClient, CreateUri(this.downloadUrl2), ConcatThreeStrings(GetStartupPath(), Module.bp<string>(2521470224u), this.fileName2));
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
			// Any exception clears webClient. Run-all logs the failure and advances, while an
			// interactive click shows the message instead.
			this.webClient = null;
			if (this.isBusy)
			{
				SetControlEnabled(this.cancelButton12, true);
				this.logText = ConcatThreeStrings(this.logText, Module.bo<string>(3205632912u), GetNewLine());
				ClickButton(this.cancelButton8);
			}
			else
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			SetControlEnabled(this.cancelButton12, true);
		}
	}

	/// <summary>
	/// Speed is bytes received divided by 1024 and then by elapsed seconds. For example, 2,048,000
	/// bytes after 4 s gives 500, which is then formatted.
	/// </summary>
	private void OnCancelButton12DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel.Text = string.Format(Module.br<string>(3960286532u), (GetBytesReceived(e) / 1024.0 / GetElapsed(this.downloadTimer).TotalSeconds).ToString(Module.bo<string>(900979836u)));
		this.progressBar.Value = e.ProgressPercentage;
		this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2701163688u);
		// Received and total sizes are shown in megabytes, so 5,242,880 bytes shows as 5.
		this.sizeLabel.Text = string.Format(Module.bn<string>(1904789737u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.br<string>(2995383324u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(818678890u)));
		// The latest TotalBytesToReceive is kept in totalBytes.
		this.totalBytes = e.TotalBytesToReceive;
	}
}
