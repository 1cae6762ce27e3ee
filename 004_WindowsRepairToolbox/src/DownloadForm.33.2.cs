/*
 * Downloads one file into a folder under the startup path and shows its progress. RunDownload
 * prepares that folder based on the OS bitness and on what is already there, then either launches
 * the copy on disk, asks the user whether to replace it, or starts an asynchronous WebClient
 * download. OnDownloadProgress5 then refreshes the speed, percent and size controls. When isBusy
 * is set, prompts are skipped and outcomes are handed to ToggleButton26 through a simulated click,
 * with failure notes appended to logText.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
		/// <summary>
		/// When true, RunDownload does not prompt. Up-to-date and failure cases go to a
		/// ToggleButton26 click, and failures also add a line to logText.
		/// </summary>
		private bool isBusy;

		/// <summary>
		/// Together with isBusy, this makes an existing copy be replaced without the Yes/No/Cancel
		/// prompt.
		/// </summary>
		private bool isPaused;

		/// <summary>
		/// Compared in RunDownload, while isBusy is set, to decide whether to skip straight to
		/// ToggleButton26.
		/// </summary>
		public static string installDirectory2;

		/// <summary>
		/// Overwritten on each progress event with the expected total size in bytes.
		/// </summary>
		private long totalBytes = 0L;

		private Stopwatch stopwatch = new Stopwatch();

		private int retryCount35 = 0;

		/// <summary>
		/// While isBusy is set, this makes the next RunDownload call ResetUi and return without
		/// downloading. The flag is cleared only if ResetUi does not throw.
		/// </summary>
		private bool needsCleanup;

		private string downloadUrl;

		private string fileName;

		private string logText;

		private WebClient webClient;

		private Label bytesLabel2;

		private Label speedLabel2;

		private Label percentLabel2;

		private ProgressBar progressBar2;

		private Label statusLabel4;

		private Button ToggleButton13;

		private Label messageLabel;

		private Button ToggleButton26;

		/// <summary>
		/// Steps run in this order: guard checks, folder preparation, the up-to-date check,
		/// DownloadFile, and finally the asynchronous download. Any exception lands in the outer
		/// catch.
		/// </summary>
		private void RunDownload(object sender, EventArgs e)
	{
		try
		{
			if (HasWebClient())
			{
				ShowMessageBox(Module.bq<string>(1696411756u), Module.bo<string>(233827514u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			afb();
			// If ResetUi throws, the error is shown and the run continues past this block.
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
			LoadServerSetting(Module.bp<string>(3467477153u));
			if (isBusy && StringEquals(installDirectory2, Module.bn<string>(1609486475u)))
			{
				ClickButton(ToggleButton26);
				return;
			}
			// From here on, every early exit re-enables ToggleButton13 except the path that starts
			// the download.
			SetControlEnabled(ToggleButton13, false);
			bool checkInstalled;
			// checkInstalled ends up true only when the target folder already exists and, on the
			// non-64-bit branch, the file is also present. Otherwise the folder is (re)created and
			// the download proceeds without any comparison.
			if (!Is64BitOperatingSystem())
			{
				LoadConfigFields(Module.bq<string>(1527888557u));
				if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1869272796u))))
				{
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1869272796u)));
					checkInstalled = false;
				}
				else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(2140608676u), fileName)))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(698897589u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1869272796u)));
					checkInstalled = false;
				}
				else
				{
					checkInstalled = true;
				}
			}
			else
			{
				LoadConfigFields(Module.bo<string>(2364841637u));
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1869272796u))))
				{
					checkInstalled = true;
				}
				else
				{
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(698897589u)));
					checkInstalled = false;
				}
			}
			if (checkInstalled)
			{
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1681567091u), fileName)))
				{
					// When IsRemoteFileNewer returns false, the local file is kept. It is launched
					// interactively, or handed to ToggleButton26 when isBusy is set.
					if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4102600267u), fileName), downloadUrl))
					{
						SetControlEnabled(ToggleButton13, true);
						if (isBusy)
						{
							ClickButton(ToggleButton26);
						}
						else
						{
							LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(399695486u)), fileName);
						}
						return;
					}
					// In busy or paused mode the folder is wiped and recreated without asking.
					if (isBusy || isPaused)
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(506543548u)), true);
						CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(698897589u)));
					}
					else
					{
						// No launches the existing file, Yes wipes and recreates the folder before
						// downloading, and Cancel or closing the box returns.
						DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.br<string>(1396951591u), GetNewLine(), GetNewLine(), Module.bp<string>(3428980871u)), Module.bo<string>(3012302718u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (answer == DialogResult.No)
						{
							SetControlEnabled(ToggleButton13, true);
							LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(399695486u)), fileName);
							return;
						}
						if (answer != DialogResult.Yes)
						{
							SetControlEnabled(ToggleButton13, true);
							return;
						}
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(698897589u)), true);
						CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(774121620u)));
					}
				}
				else
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(774121620u)), true);
					CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(399695486u)));
				}
			}
			// A false result ends the run here, with either a log line plus a hand-off or an error
			// dialog.
			if (!DownloadFile(downloadUrl))
			{
				if (isBusy)
				{
					SetControlEnabled(ToggleButton13, true);
					logText = ConcatThreeStrings(logText, Module.bp<string>(3683353534u), GetNewLine());
					ClickButton(ToggleButton26);
				}
				else
				{
					ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(2502291622u), GetNewLine(), GetNewLine(), Module.bo<string>(1232373503u)), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bo<string>(3053676143u));
					SetControlEnabled(ToggleButton13, true);
				}
				return;
			}
			// The client is stored in the field as well, so other members can reach the same
			// instance. The catch clears that field again.
			WebClient client = webClient = CreateWebClient();
			try
			{
				AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted29));
				AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgress5));
				StartStopwatch(stopwatch);
				StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bn<string>(4187909664u)));
			}
			finally
			{
				if (client != null)
				{
					DisposeObject(client);
				}
			}
		}
		catch (Exception ex2)
		{
			webClient = null;
			if (isBusy)
			{
				SetControlEnabled(ToggleButton13, true);
				logText = ConcatThreeStrings(logText, Module.bn<string>(2287122225u), GetNewLine());
				ClickButton(ToggleButton26);
			}
			ShowMessageBox(GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetControlEnabled(ToggleButton13, true);
		}
	}

		/// <summary>
		/// Reads the download progress event and writes the current figures to the labels and
		/// progress bar. Speed is averaged over the whole elapsed time, not measured per interval.
		/// </summary>
		private void OnDownloadProgress5(object sender, DownloadProgressChangedEventArgs e)
	{
		// Gives KB per second, for example 2,048,000 bytes after 4 s gives 2000 / 4 = 500. At zero
		// elapsed seconds, double division yields infinity rather than throwing.
		speedLabel2.Text = string.Format(Module.bp<string>(1219701457u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bo<string>(1301405084u)));
		progressBar2.Value = e.ProgressPercentage;
		percentLabel2.Text = e.ProgressPercentage + Module.bq<string>(963252592u);
		totalBytes = e.TotalBytesToReceive;
		// Both values are shown in MB, for example 5,242,880 bytes gives 5,242,880 / 1024 / 1024 =
		// 5.
		bytesLabel2.Text = string.Format(Module.bo<string>(381578737u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(2671074553u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(2161507952u)));
	}
}
