/*
 * Runs a download-and-install flow from a button. The click handler picks a configuration
 * depending on whether the system is 64-bit. It then inspects a folder under the startup path to
 * decide whether to launch the existing installer, clear the folder, or start an asynchronous
 * WebClient file download. The progress handler updates the labels and stores the expected total
 * size in totalBytes, which the completion handler compares with the saved file's length. A match
 * hands off to a BackgroundWorker, and a mismatch re-clicks the download button until counter23
 * reaches 2. The isBusy2 flag swaps message boxes for appended logText lines and a cancel-button
 * click.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{

	/// <summary>
	/// When true, failures append to logText and click cancelButton8 instead of showing dialogs,
	/// and the overwrite prompt is skipped in favour of clearing the folder.
	/// </summary>
	private bool isBusy2;

	/// <summary>
	/// Last TotalBytesToReceive seen by the progress handler; if no progress event fires, it keeps
	/// whatever value an earlier download left.
	/// </summary>
	private long totalBytes;

	/// <summary>
	/// The client of the running download; set just before it starts and set back to null on
	/// completion or on any exception.
	/// </summary>
	private WebClient webClient;

	/// <summary>
	/// Counts size-mismatch retries; the completion handler retries at 0 and 1, and at 2 gives up
	/// and resets it to 0.
	/// </summary>
	private int counter23;

	private Label bytesLabel2;

	private Label speedLabel2;

	private Label percentLabel2;

	private ProgressBar progressBar2;

	private Label statusLabel;

	private Button cancelButton8;

	private Label messageLabel;

	private Button Button100;


	/// <summary>
	/// Started just before the download and reset on completion; its elapsed seconds are the
	/// divisor for the speed label.
	/// </summary>
	private Stopwatch stopwatch;

	private string sourceUrl2;

	/// <summary>
	/// Read only after LoadConfig has been called; joined after a folder string to form the file
	/// path that is checked and passed to LaunchInstaller.
	/// </summary>
	private string targetFolder;

	/// <summary>
	/// Name of the saved file under the startup path; the completion handler measures and deletes
	/// the file by this name.
	/// </summary>
	private string fileName2;

	private string logText;

	/// <summary>
	/// Button100 is disabled after the guard below and re-enabled on every early return; after a
	/// successful start it stays disabled until the completion handler decides.
	/// </summary>
	private void OnDownloadClick6(object sender, EventArgs e)
	{
		try
		{
			// The button has not been disabled yet, so this return leaves it unchanged.
			if (this.IsDownloading())
			{
				this.ShowMessageWithOptions(Module.bu<string>(501692383u), Module.bw<string>(371184013u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			this.SetControlEnabled(this.Button100, false);
			// Both branches run the same decision ladder and differ in the configuration loaded
			// and the string keys used.
			if (this.Is64BitSystem())
			{
				this.LoadConfig(Module.bv<string>(1886498897u));
				// Folder absent: create it and continue to the download.
				if (!this.DirectoryExists(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3691623392u))))
				{
					this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3691623392u)));
				}
				else if (!this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bv<string>(1209456843u), this.targetFolder)))
				{
					// Folder present but the expected file is missing: remove the folder
					// recursively and recreate it.
					this.DeleteDirectory(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3691623392u)), true);
					this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), Module.bu<string>(2318422824u)));
				}
				else if (!this.CheckRemoteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bw<string>(2414658070u), this.targetFolder), this.sourceUrl2))
				{
					// CheckRemoteFile returned false, so nothing is downloaded: busy mode clicks
					// cancel, and interactive mode launches the installer from the existing
					// folder.
					if (this.isBusy2)
					{
						this.SetControlEnabled(this.Button100, true);
						this.ClickButton(this.cancelButton8);
						return;
					}
					this.SetControlEnabled(this.Button100, true);
					this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3691623392u)), this.targetFolder);
					return;
				}
				else if (this.isBusy2)
				{
					// Busy mode skips the prompt and clears the folder for a fresh download.
					this.DeleteDirectory(this.CombinePaths(this.GetStartupPath(), Module.bx<string>(1337232917u)), true);
					this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3691623392u)));
				}
				else
				{
					// No launches the existing installer, Yes clears the folder and falls through
					// to the download, and any other result just re-enables the button.
					DialogResult dialogResult = this.ShowMessageWithOptions(this.JoinFourStrings(Module.bu<string>(1240740802u), this.GetNewLine(), this.GetNewLine(), Module.bu<string>(4250326375u)), Module.bw<string>(2190078663u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult == DialogResult.No)
					{
						this.SetControlEnabled(this.Button100, true);
						this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bu<string>(2318422824u)), this.targetFolder);
						return;
					}
					if (dialogResult != DialogResult.Yes)
					{
						this.SetControlEnabled(this.Button100, true);
						return;
					}
					this.DeleteDirectory(this.CombinePaths(this.GetStartupPath(), Module.bx<string>(1337232917u)), true);
					this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), Module.bx<string>(1337232917u)));
				}
			}
			else
			{
				this.LoadConfig(Module.bx<string>(1933543785u));
				if (!this.DirectoryExists(this.CombinePaths(this.GetStartupPath(), Module.bv<string>(711359741u))))
				{
					this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3691623392u)));
				}
				else if (!this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bv<string>(1209456843u), this.targetFolder)))
				{
					this.DeleteDirectory(this.CombinePaths(this.GetStartupPath(), Module.bz<string>(713995561u)), true);
					this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), Module.bz<string>(713995561u)));
				}
				else if (!this.CheckRemoteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bw<string>(2414658070u), this.targetFolder), this.sourceUrl2))
				{
					if (this.isBusy2)
					{
						this.SetControlEnabled(this.Button100, true);
						this.ClickButton(this.cancelButton8);
						return;
					}
					this.SetControlEnabled(this.Button100, true);
					this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3691623392u)), this.targetFolder);
					return;
				}
				else if (this.isBusy2)
				{
					this.DeleteDirectory(this.CombinePaths(this.GetStartupPath(), Module.bu<string>(2318422824u)), true);
					this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), Module.bu<string>(2318422824u)));
				}
				else
				{
					DialogResult dialogResult2 = this.ShowMessageWithOptions(this.JoinFourStrings(Module.bv<string>(2062264327u), this.GetNewLine(), this.GetNewLine(), Module.bw<string>(2461043327u)), Module.bu<string>(3833811487u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dialogResult2 == DialogResult.No)
					{
						this.SetControlEnabled(this.Button100, true);
						this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), Module.bx<string>(1337232917u)), this.targetFolder);
						return;
					}
					if (dialogResult2 != DialogResult.Yes)
					{
						this.SetControlEnabled(this.Button100, true);
						return;
					}
					this.DeleteDirectory(this.CombinePaths(this.GetStartupPath(), Module.bu<string>(2318422824u)), true);
					this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), Module.bw<string>(3691623392u)));
				}
			}
			// Pre-flight check on the source URL; on failure no client is created.
			if (!this.TryFetchContent(this.sourceUrl2))
			{
				if (this.isBusy2)
				{
					this.SetControlEnabled(this.Button100, true);
					this.logText = this.JoinThreeStrings(this.logText, Module.bv<string>(1021550221u), this.GetNewLine());
					this.ClickButton(this.cancelButton8);
					return;
				}
				this.ShowMessageFull(this.JoinFourStrings(Module.bv<string>(3798232275u), this.GetNewLine(), this.GetNewLine(), Module.bv<string>(2682645287u)), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bx<string>(3762740129u));
				this.SetControlEnabled(this.Button100, true);
				return;
			}
			// The field points at the running client from here on, so the completion handler and
			// exception path can clear it.
			WebClient client = this.CreateWebClient();
			this.webClient = client;
			// If attaching handlers or starting the download throws, the finally block disposes
			// the client; after a successful start the completion handler disposes it instead.
			bool started = false;
			try
			{
				// Handlers are attached before StartDownloadFile so its events reach this form.
				this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted20));
				this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged17));
				this.StartStopwatch(this.stopwatch);
				this.StartDownloadFile(this.webClient, this.CreateUri(this.sourceUrl2), this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(720790179u), this.fileName2));
				started = true;
			}
			finally
			{
				if (client != null && !started)
				{
					this.DisposeResource(client);
				}
			}
		}
		catch (Exception ex)
		{
			// The client reference is cleared, and Button100 is re-enabled on both the busy and
			// the interactive path.
			this.webClient = null;
			if (!this.isBusy2)
			{
				this.ShowMessage(this.GetExceptionMessage(ex));
			}
			else
			{
				this.SetControlEnabled(this.Button100, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.bv<string>(1021550221u), this.GetNewLine());
				this.ClickButton(this.cancelButton8);
			}
			this.SetControlEnabled(this.Button100, true);
		}
	}

	/// <summary>
	/// Example: 2,097,152 bytes after 4 seconds gives 2097152/1024/4 = 512 per second; 5,242,880 of
	/// 10,485,760 bytes shows 5 and 10 after two divisions by 1024. With zero elapsed seconds the
	/// double division yields infinity rather than throwing.
	/// </summary>
	private void OnDownloadProgressChanged17(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel2.Text = string.Format(Module.bv<string>(791726323u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bw<string>(1096754646u)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1737066491u);
		this.bytesLabel2.Text = string.Format(Module.bx<string>(3447892318u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bu<string>(613955961u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bz<string>(2016324614u)));
		// WebClient reports -1 here when the length is unknown, and the completion handler's size
		// comparison then cannot match.
		this.totalBytes = e.TotalBytesToReceive;
	}

	/// <summary>
	/// Stops the timer and disposes the sender client, then branches on cancellation and
	/// connectivity, or on whether the file size matches totalBytes.
	/// </summary>
	private void OnDownloadCompleted20(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.ResetStopwatch(this.stopwatch);
			this.webClient = null;
			WebClient finished = sender as WebClient;
			if (finished != null)
			{
				this.DisposeResource(finished);
			}
			// Cancelled and offline: show a message, delete the partial file if present, reset the
			// progress display and re-enable the button.
			if (this.IsCancelled(e) && !this.IsInternetAvailable())
			{
				this.ShowMessage(Module.bw<string>(1682463347u));
				if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bu<string>(1557067166u), this.fileName2)))
				{
					this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bv<string>(1209456843u), this.fileName2));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bu<string>(2042685920u));
				this.SetControlText(this.speedLabel2, Module.bv<string>(2976502188u));
				this.SetControlText(this.percentLabel2, Module.bw<string>(3635302000u));
				this.SetControlText(this.messageLabel, "");
				if (this.isBusy2)
				{
					this.ResetDisplay();
				}
				this.SetControlEnabled(this.Button100, true);
			}
			else if (this.IsCancelled(e) && this.IsInternetAvailable())
			{
				// Cancelled while online: same cleanup with a different message.
				this.ShowMessage(Module.bu<string>(175133834u));
				if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bv<string>(1209456843u), this.fileName2)))
				{
					this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bu<string>(1557067166u), this.fileName2));
				}
				this.SetProgressValue(this.progressBar2, 0);
				this.SetControlText(this.bytesLabel2, Module.bw<string>(3906266664u));
				this.SetControlText(this.speedLabel2, Module.bv<string>(2976502188u));
				this.SetControlText(this.percentLabel2, Module.bv<string>(735065229u));
				this.SetControlText(this.messageLabel, "");
				if (this.isBusy2)
				{
					this.ResetDisplay();
				}
				this.SetControlEnabled(this.Button100, true);
			}
			else if (!this.IsCancelled(e))
			{
				// Not cancelled: e.Error is not consulted, so the file length on disk compared
				// with totalBytes alone decides success.
				if (this.GetFileInfoLength(this.CreateFileInfo(this.JoinThreeStrings(this.GetStartupPath(), Module.bw<string>(2414658070u), this.fileName2))) == this.totalBytes)
				{
					if (!this.isBusy2)
					{
						this.SetControlText(this.statusLabel, Module.bz<string>(913373778u));
					}
					// Size matches: ExtractEntries2 runs on a worker with OnScanCompleted as its
					// completion, and Button100 is not re-enabled on this path.
					BackgroundWorker worker = this.CreateBackgroundWorker();
					this.AddDoWorkHandler(worker, new DoWorkEventHandler(this.ExtractEntries2));
					this.AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnScanCompleted));
					this.StartWorkerAsync(worker);
				}
				else if (this.counter23 >= 2)
				{
					// Third mismatch in a row: report it or log it and click cancel, then reset
					// the counter and the display.
					if (!this.isBusy2)
					{
						this.ShowMessageWithOptions(Module.bv<string>(857349087u), Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					else
					{
						this.SetControlEnabled(this.Button100, true);
						this.SetControlText(this.messageLabel, "");
						this.logText = this.JoinThreeStrings(this.logText, Module.bw<string>(3149694064u), this.GetNewLine());
						this.ClickButton(this.cancelButton8);
					}
					this.counter23 = 0;
					this.SetProgressValue(this.progressBar2, 0);
					this.SetControlText(this.bytesLabel2, Module.bz<string>(2412914257u));
					this.SetControlText(this.speedLabel2, Module.bx<string>(3407628578u));
					this.SetControlText(this.percentLabel2, Module.bv<string>(735065229u));
					this.SetControlText(this.messageLabel, "");
					this.SetControlEnabled(this.Button100, true);
				}
				else
				{
					// With counter23 starting at 0, the first mismatch makes it 1 and the second
					// makes it 2, so the third reaches the branch above.
					this.counter23++;
					if (this.DirectoryExists(this.CombinePaths(this.GetStartupPath(), Module.bv<string>(711359741u))))
					{
						this.DeleteDirectory(this.CombinePaths(this.GetStartupPath(), Module.bx<string>(1337232917u)), true);
					}
					this.SetControlText(this.messageLabel, Module.bw<string>(2956587398u));
					this.SetControlEnabled(this.Button100, true);
					// Enabled first because a disabled WinForms button raises no Click; this
					// re-enters the click handler for a fresh download, then the button is
					// disabled again.
					this.ClickButton(this.Button100);
					this.SetControlEnabled(this.Button100, false);
				}
			}
		}
		catch (Exception ex)
		{
			// Same failure handling as the click handler's catch block.
			this.webClient = null;
			if (!this.isBusy2)
			{
				this.ShowMessage(this.GetExceptionMessage(ex));
			}
			else
			{
				this.SetControlEnabled(this.Button100, true);
				this.logText = this.JoinThreeStrings(this.logText, Module.bw<string>(3149694064u), this.GetNewLine());
				this.ClickButton(this.cancelButton8);
			}
			this.SetControlEnabled(this.Button100, true);
		}
	}
}
