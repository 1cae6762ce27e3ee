/*
 * Handles the download of a toolbox package: a click checks the local copy against a remote source
 * and may reuse, replace or launch it, then starts an asynchronous download. The stopwatch ir and
 * web client iq are shared with the completion and progress handlers. Progress updates save the
 * expected size in ii. The completion handler compares it with the file on disk and retries on a
 * mismatch through the counter kv, or hands off to a background install worker. When ih is set,
 * failures are appended to lu and zt is clicked instead of showing dialogs.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnDownloadClick(object sender, EventArgs e)
	{
		try
		{
			// A second concurrent download is refused before any control state changes, so um
			// keeps its current state.
			if (IsDownloading())
			{
				ShowMessageWithOptions(Module.bx<string>(692629954u), Module.bw<string>(371184013u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			// um stays disabled through the checks and the download; every early return and the
			// catch block re-enable it.
			SetControlEnabled(um, false);
			// Both branches follow the same decision ladder and differ only in the configuration
			// key and the folder/file strings they pass.
			if (Is64BitSystem())
			{
				LoadConfig(Module.bx<string>(1745477969u));
				// Missing folder: create it and download. Folder without the je file: wipe and
				// recreate it. Local file plus a true remote check: replace, possibly after
				// asking. Otherwise the local copy is used without downloading.
				if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(233666235u))))
				{
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2968297510u)));
				}
				else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(2341788837u), je)))
				{
					DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3313251104u)), true);
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(233666235u)));
				}
				else if (CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(1701629456u), je), jd))
				{
					// With ih set, the old folder is replaced without a prompt.
					if (ih)
					{
						DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(233666235u)), true);
						EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2968297510u)));
					}
					else
					{
						// Yes replaces the folder and downloads, No launches the existing je, and
						// Cancel or closing the dialog just re-enables um.
						DialogResult dialogResult = ShowMessageWithOptions(JoinFourStrings(Module.bz<string>(2024905291u), GetNewLine(), GetNewLine(), Module.bu<string>(4250326375u)), Module.bz<string>(525364812u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (dialogResult == DialogResult.No)
						{
							SetControlEnabled(um, true);
							LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(977754736u)), je);
							return;
						}
						if (dialogResult != DialogResult.Yes)
						{
							SetControlEnabled(um, true);
							return;
						}
						DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1334111459u)), true);
						EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(233666235u)));
					}
				}
				else if (ih)
				{
					// With ih set and nothing to download, control passes straight to zt.
					SetControlEnabled(um, true);
					ClickButton(zt);
					return;
				}
				else
				{
					SetControlEnabled(um, true);
					LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(977754736u)), je);
					return;
				}
			}
			else
			{
				LoadConfig(Module.bu<string>(4183792761u));
				if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bx<string>(2968297510u))))
				{
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(977754736u)));
				}
				else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(4027479277u), je)))
				{
					DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2968297510u)), true);
					EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(977754736u)));
				}
				else if (CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(1863888728u), je), jd))
				{
					if (ih)
					{
						DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2968297510u)), true);
						EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3313251104u)));
					}
					else
					{
						DialogResult dialogResult2 = ShowMessageWithOptions(JoinFourStrings(Module.bv<string>(2062264327u), GetNewLine(), GetNewLine(), Module.bw<string>(2461043327u)), Module.bu<string>(3833811487u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
						if (dialogResult2 == DialogResult.No)
						{
							SetControlEnabled(um, true);
							LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(977754736u)), je);
							return;
						}
						if (dialogResult2 != DialogResult.Yes)
						{
							SetControlEnabled(um, true);
							return;
						}
						DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2968297510u)), true);
						EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2968297510u)));
					}
				}
				else if (ih)
				{
					SetControlEnabled(um, true);
					ClickButton(zt);
					return;
				}
				else
				{
					SetControlEnabled(um, true);
					LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(1334111459u)), je);
					return;
				}
			}
			// The client is stored in iq so the completion handler can clear it.
			using (iq = CreateWebClient())
			{
				AddDownloadFileCompletedHandler(iq, new AsyncCompletedEventHandler(OnDownloadCompleted));
				AddDownloadProgressHandler(iq, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged));
				StartStopwatch(ir);
				// The file is saved as jf in the target folder, which the completion handler later
				// measures and deletes by the same path.
				StartDownloadFile(iq, CreateUri(jd), JoinThreeStrings(GetStartupPath(), Module.bv<string>(4027479277u), jf));
			}
		}
		catch (Exception ex)
		{
			// The catch block clears iq and either logs to lu and clicks zt (ih set) or shows the
			// exception text.
			iq = null;
			if (ih)
			{
				SetControlEnabled(um, true);
				lu = JoinThreeStrings(lu, Module.bx<string>(2938099705u), GetNewLine());
				ClickButton(zt);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			SetControlEnabled(um, true);
		}
	}

	private void OnDownloadCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			// The stopwatch is reset here so the next download's speed figures start from zero.
			ResetStopwatch(ir);
			iq = null;
			// A cancelled download deletes the partial jf file, zeroes the bar and labels, and
			// re-enables um. The message shown depends on whether an internet connection is
			// detected.
			if (IsCancelled(e))
			{
				if (!IsInternetAvailable())
				{
					ShowMessage(Module.bz<string>(591814608u));
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(1863888728u), jf)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(1701629456u), jf));
					}
					SetProgressValue(sc, 0);
					SetControlText(ry, Module.bv<string>(2727453637u));
					SetControlText(rz, Module.bv<string>(2976502188u));
					SetControlText(sa, Module.bu<string>(3292230584u));
					SetControlText(xn, "");
					if (ih)
					{
						ResetDisplay();
					}
					SetControlEnabled(um, true);
					return;
				}
				if (!IsInternetAvailable())
				{
					return;
				}
				ShowMessage(Module.bu<string>(175133834u));
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(2341788837u), jf)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(2341788837u), jf));
				}
				SetProgressValue(sc, 0);
				SetControlText(ry, Module.bz<string>(2412914257u));
				SetControlText(rz, Module.bv<string>(2976502188u));
				SetControlText(sa, Module.bz<string>(2327165145u));
				SetControlText(xn, "");
				if (ih)
				{
					ResetDisplay();
				}
				SetControlEnabled(um, true);
				return;
			}
			// ii is -1 when the server sent no length, so the size check is skipped then. Any
			// other size mismatch counts as a corrupt download.
			if (ii >= 0 && GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bv<string>(4027479277u), jf))) != ii)
			{
				// Trace: the first mismatch raises kv from 0 to 1 and retries, the second raises
				// it to 2 and retries, and the third fails. That is three attempts in total.
				if (kv >= 2)
				{
					if (ih)
					{
						SetControlEnabled(um, true);
						SetControlText(xn, "");
						lu = JoinThreeStrings(lu, Module.bz<string>(367763341u), GetNewLine());
						ClickButton(zt);
					}
					else
					{
						ShowMessageWithOptions(Module.bw<string>(1430194018u), Module.bu<string>(1772816903u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					}
					// kv is reset after giving up so a later manual download gets its own retry
					// allowance.
					kv = 0;
					SetProgressValue(sc, 0);
					SetControlText(ry, Module.bu<string>(2042685920u));
					SetControlText(rz, Module.bv<string>(2976502188u));
					SetControlText(sa, Module.bz<string>(2327165145u));
					SetControlText(xn, "");
					SetControlEnabled(um, true);
					return;
				}
				// On a retry, the folder holding the bad file is deleted before the new attempt.
				kv++;
				if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bv<string>(977754736u))))
				{
					DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3313251104u)), true);
				}
				SetControlText(xn, Module.bw<string>(733019468u));
				SetControlEnabled(um, true);
				// ClickButton(um) is called between enabling and disabling um, so the click
				// happens while um is enabled.
				ClickButton(um);
				SetControlEnabled(um, false);
				return;
			}
			// A verified file starts InstallFiles on a worker thread, and OnInstallCompleted
			// handles the result.
			if (!ih)
			{
				SetControlText(sd, Module.bx<string>(2154611232u));
			}
			BackgroundWorker worker = CreateBackgroundWorker();
			AddDoWorkHandler(worker, new DoWorkEventHandler(InstallFiles));
			AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnInstallCompleted));
			StartWorkerAsync(worker);
		}
		catch (Exception ex)
		{
			iq = null;
			if (ih)
			{
				SetControlEnabled(um, true);
				lu = JoinThreeStrings(lu, Module.bv<string>(3031285073u), GetNewLine());
				ClickButton(zt);
			}
			else
			{
				ShowMessage(GetExceptionMessage(ex));
			}
			SetControlEnabled(um, true);
		}
	}

	private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
	{
		// Speed in KB/s is bytes received / 1024 / elapsed seconds; 2,097,152 bytes after 4 s
		// gives 512.
		rz.Text = string.Format(Module.bx<string>(2841515515u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(ir).TotalSeconds).ToString(Module.bw<string>(1096754646u)));
		sc.Value = e.ProgressPercentage;
		sa.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1737066491u);
		// Sizes are shown in MB; 5,242,880 bytes gives 5.
		ry.Text = string.Format(Module.bv<string>(1849062456u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bz<string>(2016324614u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bw<string>(676462689u)));
		// The reported total is kept so completion can compare it with the size of the saved file.
		ii = e.TotalBytesToReceive;
	}
}
