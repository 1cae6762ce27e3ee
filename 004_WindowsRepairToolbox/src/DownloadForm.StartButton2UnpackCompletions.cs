/*
 * Handles the end of three background jobs and unpacks a bundled archive. Each completion handler
 * first checks the error in its RunWorkerCompletedEventArgs. On success it may load a
 * configuration chosen by system bitness, deletes or touches marker files under the startup path,
 * and then either passes a button to ClickButton when isBusy is set or launches a process with
 * fileName2. On failure it appends a line to logText and clicks that same button when isBusy is
 * set, or shows the error otherwise. Every path ends by zeroing progressBar2 and rewriting the
 * status, speed, percent and message labels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	/// <summary>
	/// On success, Is64BitSystem picks both the configuration to load and the rule for deleting the
	/// marker file. On 64-bit the marker is deleted whenever it exists, while on 32-bit a second
	/// file must also exist.
	/// </summary>
	private void OnStartButton2Unpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		// A null error means the job finished normally. The return at the end of this block keeps
		// the error handling below from also running.
		if (GetError(e) == null)
		{
			// Exceptions raised while handling a success, for example from file or process calls,
			// are treated like a failed job. The one difference is that the non-busy path shows
			// the exception text in a message box.
			try
			{
				if (Is64BitSystem())
				{
					LoadConfig(Module.br<string>(2597998444u));
					SetControlEnabled(startButton2, true);
					// The existence check keeps DeleteFile from being called on a missing path.
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2432635135u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(2432635135u)));
					}
				}
				else
				{
					LoadConfig(Module.bn<string>(3078127258u));
					SetControlEnabled(startButton2, true);
					// The delete happens only when both files exist; if either is missing the file
					// stays.
					if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3732641890u)))
						&& FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(2432635135u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(2432635135u)));
					}
				}

				// The touch runs after any deletion above, so it happens on both the 64-bit and
				// 32-bit paths.
				TouchFiles(ConcatStrings(GetStartupPath(), Module.bn<string>(642012990u)));

				// With isBusy set, no process is launched and statusLabel2 is left unchanged;
				// control passes to closeButton instead.
				if (isBusy)
				{
					ClickButton(closeButton);
				}
				else
				{
					LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bo<string>(2717864498u)), fileName2);
				}

				if (!isBusy)
				{
					SetControlText(statusLabel2, Module.bq<string>(855571245u));
				}

				// Set progress bar back to 0
				SetProgressValue(progressBar2, 0);
				// Change Labels
				SetControlText(statusLabel, Module.bn<string>(2653990523u));
				SetControlText(speedLabel2, Module.br<string>(2350961781u));
				SetControlText(percentLabel2, Module.bp<string>(1649964981u));
				// messageLabel is cleared on every path so no text from the finished job remains.
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(startButton2, true);
					// The failure line and a line break are added to logText before closeButton is
					// clicked, so the entry already exists when that button's logic runs.
					this.logText = ConcatThreeStrings(this.logText, Module.bp<string>(3390720966u), GetNewLine());
					ClickButton(closeButton);
				}
				else
				{
					SetControlEnabled(startButton2, true);
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}

				if (!isBusy)
				{
					SetControlText(statusLabel2, Module.br<string>(3157707058u));
				}

				// Set progress bar back to 0
				SetProgressValue(progressBar2, 0);
				// Change Labels
				SetControlText(statusLabel, Module.bq<string>(124780922u));
				SetControlText(speedLabel2, Module.br<string>(2350961781u));
				SetControlText(percentLabel2, Module.bn<string>(2861317474u));
				SetControlText(messageLabel, "");
			}
			return;
		}

		// Reached only when the worker itself reported an error.
		if (isBusy)
		{
			SetControlEnabled(startButton2, true);
			this.logText = ConcatThreeStrings(this.logText, Module.bp<string>(3390720966u), GetNewLine());
			ClickButton(closeButton);
		}
		else
		{
			// The worker's error is shown through ShowMessage, not the message box used for
			// exceptions caught while handling a success.
			ShowMessage(GetExceptionMessage(GetError(e)));
		}

		if (!isBusy)
		{
			SetControlText(statusLabel2, Module.bq<string>(855571245u));
		}

		// Set progress bar back to 0
		SetProgressValue(progressBar2, 0);
		// Change Labels
		SetControlText(statusLabel, Module.bn<string>(2653990523u));
		SetControlText(speedLabel2, Module.bp<string>(3118066190u));
		SetControlText(percentLabel2, Module.bn<string>(2861317474u));
		SetControlText(messageLabel, "");
		// startButton2 ends enabled on the error path whether or not isBusy was set.
		SetControlEnabled(startButton2, true);
	}

	/// <summary>
	/// Same pattern as OnStartButton2Unpacked, but it loads no configuration, enables closeButton instead
	/// of startButton2, and hands off to NotifyCloseButton when isBusy is set.
	/// </summary>
	private void OnCloseButtonUnpacked(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				SetControlEnabled(closeButton, true);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(2741642512u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(2739149099u)));
				}

				TouchFiles(ConcatStrings(GetStartupPath(), Module.bn<string>(2764758592u)));

				if (isBusy)
				{
					ClickButton(NotifyCloseButton);
				}
				else
				{
					// The same path that was just touched is passed to LaunchProcess together with
					// fileName2.
					LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(2764758592u)), fileName2);
				}

				if (!isBusy)
				{
					SetControlText(statusLabel2, Module.bq<string>(855571245u));
				}

				// Set progress bar back to 0
				SetProgressValue(progressBar2, 0);
				// Change Labels
				SetControlText(statusLabel, Module.bn<string>(2653990523u));
				SetControlText(speedLabel2, Module.bq<string>(1867163510u));
				SetControlText(percentLabel2, Module.br<string>(2712800484u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(closeButton, true);
					this.logText = ConcatThreeStrings(this.logText, Module.bo<string>(2418425534u), GetNewLine());
					ClickButton(NotifyCloseButton);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}

				if (!isBusy)
				{
					SetControlText(statusLabel2, Module.bo<string>(1997859743u));
				}

				// Set progress bar back to 0
				SetProgressValue(progressBar2, 0);
				// Change Labels
				SetControlText(statusLabel, Module.bq<string>(124780922u));
				SetControlText(speedLabel2, Module.br<string>(2350961781u));
				SetControlText(percentLabel2, Module.bo<string>(4093824365u));
				SetControlText(messageLabel, "");
			}
			return;
		}

		if (isBusy)
		{
			SetControlEnabled(closeButton, true);
			this.logText = ConcatThreeStrings(this.logText, Module.bp<string>(1282480290u), GetNewLine());
			ClickButton(NotifyCloseButton);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}

		if (!isBusy)
		{
			SetControlText(statusLabel2, Module.bo<string>(1997859743u));
		}

		// Set progress bar back to 0
		SetProgressValue(progressBar2, 0);
		// Change Labels
		SetControlText(statusLabel, Module.bq<string>(124780922u));
		SetControlText(speedLabel2, Module.bq<string>(1867163510u));
		SetControlText(percentLabel2, Module.bo<string>(4093824365u));
		SetControlText(messageLabel, "");
		// closeButton ends enabled on every error path, matching the success path's first step.
		SetControlEnabled(closeButton, true);
	}

	/// <summary>
	/// Restore counterpart: it loads a bitness-specific configuration, enables NotifyCloseButton,
	/// and hands off to startButton5 when isBusy is set.
	/// </summary>
	private void OnRestoreCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				if (Is64BitSystem())
				{
					LoadConfig(Module.bn<string>(1612749914u));
				}
				else
				{
					LoadConfig(Module.bo<string>(144094712u));
					SetControlEnabled(NotifyCloseButton, true);
				}

				// NotifyCloseButton is enabled here for both bitness branches.
				SetControlEnabled(NotifyCloseButton, true);

				if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(3641051950u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3251440899u)));
				}

				TouchFiles(ConcatStrings(GetStartupPath(), Module.br<string>(2952920721u)));

				if (isBusy)
				{
					ClickButton(startButton5);
				}
				else
				{
					LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(2856711620u)), fileName2);
				}

				if (!isBusy)
				{
					SetControlText(statusLabel2, Module.bp<string>(2446218191u));
				}

				// Set progress bar back to 0
				SetProgressValue(progressBar2, 0);
				// Change Labels
				SetControlText(statusLabel, Module.bo<string>(278914302u));
				SetControlText(speedLabel2, Module.br<string>(2350961781u));
				SetControlText(percentLabel2, Module.bn<string>(2861317474u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(NotifyCloseButton, true);
					this.logText = ConcatThreeStrings(this.logText, Module.bo<string>(3269214148u), GetNewLine());
					ClickButton(startButton5);
				}
				else
				{
					SetControlEnabled(NotifyCloseButton, true);
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}

				if (!isBusy)
				{
					SetControlText(statusLabel2, Module.bp<string>(2446218191u));
				}

				// Set progress bar back to 0
				SetProgressValue(progressBar2, 0);
				// Change Labels
				SetControlText(statusLabel, Module.br<string>(3798316593u));
				SetControlText(speedLabel2, Module.bq<string>(1867163510u));
				SetControlText(percentLabel2, Module.bo<string>(4093824365u));
				SetControlText(messageLabel, "");
			}
			return;
		}

		if (isBusy)
		{
			SetControlEnabled(NotifyCloseButton, true);
			this.logText = ConcatThreeStrings(this.logText, Module.bq<string>(3533959340u), GetNewLine());
			ClickButton(startButton5);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}

		if (!isBusy)
		{
			SetControlText(statusLabel2, Module.bq<string>(855571245u));
		}

		// Set progress bar back to 0
		SetProgressValue(progressBar2, 0);
		// Change Labels
		SetControlText(statusLabel, Module.bo<string>(278914302u));
		SetControlText(speedLabel2, Module.br<string>(2350961781u));
		SetControlText(percentLabel2, Module.bp<string>(1649964981u));
		SetControlText(messageLabel, "");
		SetControlEnabled(NotifyCloseButton, true);
	}

	/// <summary>
	/// Has the DoWork handler signature. The archive path joins the startup path, a fixed segment
	/// and archiveName, and the target folder is built from the startup path.
	/// </summary>
	private void UnpackNotifyDismissButtonArchive(object sender, DoWorkEventArgs e)
	{
		string archivePath = ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4126131547u), this.archiveName);
		string targetFolder = ConcatStrings(GetStartupPath(), Module.bp<string>(2252000853u));

		ZipFile zip = OpenZipFile(archivePath);
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntryEnumerator(zip);
			try
			{
				while (MoveNextItem(entries))
				{
					// Each entry is checked before it is extracted. The first entry that resolves
					// outside the folder throws InvalidDataException and stops the loop, and
					// entries already extracted stay on disk.
					if (!IsInsideFolder(targetFolder, entries.Current.FileName))
					{
						throw new InvalidDataException("Archive entry points outside the target folder: " + entries.Current.FileName);
					}
					ExtractEntry(entries.Current, targetFolder);
				}
			}
			finally
			{
				// The nested finally blocks dispose the enumerator and then the zip file, even
				// when a check or an extraction throws.
				if (entries != null)
				{
					DisposeObject(entries);
				}
			}
		}
		finally
		{
			if (zip != null)
			{
				DisposeObject(zip);
			}
		}
	}

	/// <summary>
	/// Returns true only when entryName, resolved against folder, lands inside folder.
	/// </summary>
	private static bool IsInsideFolder(string folder, string entryName)
	{
		string basePath = Path.GetFullPath(folder);
		// The trailing separator makes the prefix test match whole folder names. For example,
		// C:\T\s\ does not prefix C:\T\s2\a.txt, which a bare C:\T\s would.
		if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
		{
			basePath += Path.DirectorySeparatorChar;
		}
		// GetFullPath collapses ".." segments, so an entry named ..\a.txt under C:\T\s\ becomes
		// C:\T\a.txt and fails the test. A rooted entry name replaces the base in Path.Combine and
		// passes only if it points inside the folder.
		string fullPath = Path.GetFullPath(Path.Combine(basePath, entryName));
		// The comparison ignores case, so C:\t\S\a.txt still counts as inside C:\T\s\.
		return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
	}
}
