/*
 * Unpacks a zip archive on a background worker, then three completion handlers tidy up files under
 * the application's startup folder and either launch a program or hand off by clicking another
 * button. ExtractWork runs on a BackgroundWorker thread, so any exception it throws is not caught
 * there but arrives in the completion event's error. Each completion handler has the same shape: a
 * success path inside try, a catch for failures during that tidy-up, and an error path for a
 * failed worker. The shared isBusy flag chooses how failures are reported: when it is set, a line
 * goes to logText and the next button is clicked; otherwise the user sees a dialog. Every path
 * ends by zeroing the progress bar and rewriting the size, speed, percent and message labels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Windows.Forms;
using Ionic.Zip;
using Microsoft.Win32;
using System.Management;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Both OS branches differ only in the key passed to LoadConfig. In each, the archive path
	/// joins the startup path, a fixed segment and the fileName field, and the target folder joins
	/// the startup path with one segment.
	/// </summary>
	private void ExtractWork(object sender, DoWorkEventArgs e)
	{
		if (Is64BitOs())
		{
			LoadConfig(Module.cc<string>(2949106605u));
			string zipPath = JoinThreeStrings(GetStartupPath(), Module.bx<string>(1570789021u), fileName);
			string extractFolder = JoinPaths(GetStartupPath(), Module.bz<string>(2178076434u));
			// The nested using blocks dispose the enumerator before the zip file, even when an
			// entry fails partway through the loop.
			using (ZipFile zip = OpenZipFile(zipPath))
			{
				using (IEnumerator<ZipEntry> entries = GetZipEntryEnumerator(zip))
				{
					while (MoveNext(entries))
					{
						// Entries are extracted one at a time in enumeration order. An exception
						// on any entry ends the loop, so later entries are not processed, and the
						// exception goes to the completion handler.
						ExtractZipEntry(entries.Current, extractFolder);
					}
				}
			}
		}
		else
		{
			LoadConfig(Module.bx<string>(2639617286u));
			string zipPath = JoinThreeStrings(GetStartupPath(), Module.bx<string>(1570789021u), fileName);
			string extractFolder = JoinPaths(GetStartupPath(), Module.bz<string>(2178076434u));
			using (ZipFile zip = OpenZipFile(zipPath))
			{
				using (IEnumerator<ZipEntry> entries = GetZipEntryEnumerator(zip))
				{
					while (MoveNext(entries))
					{
						ExtractZipEntry(entries.Current, extractFolder);
					}
				}
			}
		}
	}

	/// <summary>
	/// GetError(e) being null means ExtractWork finished without throwing.
	/// </summary>
	private void OnExtractCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				// The 64-bit branch and the fallthrough below repeat the same steps with different
				// configuration, file and label keys. Each ends in return, so the worker-error
				// code after the try runs only when the worker failed.
				if (Is64BitOs())
				{
					LoadConfig(Module.cc<string>(2949106605u));
					// cancelButton is re-enabled first, so it is usable again even if a later step
					// throws into the catch.
					SetControlEnabled(cancelButton, true);
					// A file under the startup folder is removed only if it exists; if it is
					// absent, the delete is skipped.
					if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1391017712u), fileName)))
					{
						DeleteFile(JoinThreeStrings(GetStartupPath(), Module.ca<string>(2463303156u), fileName));
					}
					TouchFilesInFolder(JoinPaths(GetStartupPath(), Module.bx<string>(2489882919u)));
					// When isBusy is set, clicking LinkActionButton4 hands off to that button's
					// action instead of launching the program. Otherwise the program is started
					// with targetPath as its argument.
					if (isBusy)
					{
						ClickButton(LinkActionButton4);
					}
					else
					{
						RunProcess(JoinPaths(GetStartupPath(), Module.cc<string>(1582636226u)), targetPath);
					}
					// The progress display is reset to zero so the next operation starts from
					// cleared labels.
					SetControlText(statusLabel, Module.bx<string>(1064360921u));
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel, Module.ca<string>(3478696107u));
					SetControlText(speedLabel2, Module.ca<string>(1615238766u));
					SetControlText(percentLabel2, Module.ca<string>(561648115u));
					SetControlText(messageLabel, "");
					return;
				}
				LoadConfig(Module.cc<string>(284634195u));
				SetControlEnabled(cancelButton, true);
				if (FileExists(JoinThreeStrings(GetStartupPath(), Module.cc<string>(3354913276u), fileName)))
				{
					DeleteFile(JoinThreeStrings(GetStartupPath(), Module.cb<string>(775115888u), fileName));
				}
				TouchFilesInFolder(JoinPaths(GetStartupPath(), Module.cc<string>(1582636226u)));
				if (isBusy)
				{
					ClickButton(LinkActionButton4);
				}
				else
				{
					RunProcess(JoinPaths(GetStartupPath(), Module.bz<string>(2178076434u)), targetPath);
				}
				SetControlText(statusLabel, Module.cc<string>(4180115328u));
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, Module.cc<string>(1005658685u));
				SetControlText(speedLabel2, Module.ca<string>(1615238766u));
				SetControlText(percentLabel2, Module.ca<string>(561648115u));
				SetControlText(messageLabel, "");
				return;
			}
			catch (Exception ex)
			{
				// A failure during the tidy-up is reported the same way as a worker failure:
				// logged and passed on while isBusy, shown in an error dialog otherwise.
				if (isBusy)
				{
					SetControlEnabled(cancelButton, true);
					logText = JoinThreeStrings(logText, Module.bx<string>(2636809538u), GetNewLine());
					ClickButton(LinkActionButton4);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				SetControlText(statusLabel, Module.cc<string>(4180115328u));
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, Module.cc<string>(1005658685u));
				SetControlText(speedLabel2, Module.bz<string>(2578376930u));
				SetControlText(percentLabel2, Module.cb<string>(244013389u));
				SetControlText(messageLabel, "");
				return;
			}
		}
		// Reached only when ExtractWork threw. The worker's exception message is either shown to
		// the user, or, while isBusy, a line plus a newline is appended to logText and the next
		// button is clicked.
		if (isBusy)
		{
			SetControlEnabled(cancelButton, true);
			logText = JoinThreeStrings(logText, Module.cc<string>(1171984087u), GetNewLine());
			ClickButton(LinkActionButton4);
		}
		else
		{
			ShowMessageText(GetExceptionMessage(GetError(e)));
		}
		SetControlText(statusLabel, Module.bx<string>(1064360921u));
		SetProgressValue(progressBar2, 0);
		SetControlText(sizeLabel, Module.cc<string>(1005658685u));
		SetControlText(speedLabel2, Module.cb<string>(2527160718u));
		SetControlText(percentLabel2, Module.bz<string>(2692730507u));
		SetControlText(messageLabel, "");
		// cancelButton is enabled at the end of this path too, even though the isBusy branch
		// already did so.
		SetControlEnabled(cancelButton, true);
	}

	/// <summary>
	/// Follows the same pattern as OnExtractCompleted2, but without LoadConfig. It re-enables
	/// cancelButton7, hands off through cancelButton8, and gives the started program a fixed
	/// argument instead of targetPath.
	/// </summary>
	private void OnVerifyCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				if (Is64BitOs())
				{
					SetControlEnabled(cancelButton7, true);
					if (FileExists(JoinPaths(GetStartupPath(), Module.bz<string>(267669394u))))
					{
						DeleteFile(JoinPaths(GetStartupPath(), Module.cc<string>(4208028994u)));
					}
					TouchFilesInFolder(JoinPaths(GetStartupPath(), Module.bz<string>(1266570409u)));
					if (isBusy)
					{
						ClickButton(cancelButton8);
					}
					else
					{
						RunProcess(JoinPaths(GetStartupPath(), Module.bx<string>(3671944827u)), Module.cc<string>(1492205323u));
					}
					// The status label is written only when not isBusy, so while isBusy it keeps
					// whatever text it already holds.
					if (!isBusy)
					{
						SetControlText(statusLabel, Module.ca<string>(4178141264u));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel, Module.bx<string>(4005143116u));
					SetControlText(speedLabel2, Module.bz<string>(2578376930u));
					SetControlText(percentLabel2, Module.cb<string>(244013389u));
					SetControlText(messageLabel, "");
					return;
				}
				SetControlEnabled(cancelButton7, true);
				if (FileExists(JoinPaths(GetStartupPath(), Module.ca<string>(3434379230u))))
				{
					DeleteFile(JoinPaths(GetStartupPath(), Module.bz<string>(267669394u)));
				}
				TouchFilesInFolder(JoinPaths(GetStartupPath(), Module.cb<string>(3211805535u)));
				if (isBusy)
				{
					ClickButton(cancelButton8);
				}
				else
				{
					RunProcess(JoinPaths(GetStartupPath(), Module.ca<string>(759145314u)), Module.bx<string>(2572231334u));
				}
				if (!isBusy)
				{
					SetControlText(statusLabel, Module.bx<string>(1064360921u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, Module.bz<string>(3368758243u));
				SetControlText(speedLabel2, Module.ca<string>(1615238766u));
				SetControlText(percentLabel2, Module.bx<string>(3999527620u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(cancelButton7, true);
					logText = JoinThreeStrings(logText, Module.cc<string>(3054231861u), GetNewLine());
					ClickButton(cancelButton8);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				if (!isBusy)
				{
					SetControlText(statusLabel, Module.bx<string>(1064360921u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, Module.cb<string>(2179062197u));
				SetControlText(speedLabel2, Module.cb<string>(2527160718u));
				SetControlText(percentLabel2, Module.cc<string>(3525926197u));
				SetControlText(messageLabel, "");
			}
			// A single return covers both the success path and the catch, so the code below runs
			// only when the worker reported an error.
			return;
		}
		if (isBusy)
		{
			SetControlEnabled(cancelButton7, true);
			// This uses the same log key as the catch path, so a failed worker and a failed
			// tidy-up leave the same line in logText.
			logText = JoinThreeStrings(logText, Module.cc<string>(3054231861u), GetNewLine());
			ClickButton(cancelButton8);
		}
		else
		{
			ShowMessageText(GetExceptionMessage(GetError(e)));
		}
		if (!isBusy)
		{
			SetControlText(statusLabel, Module.bz<string>(2671157572u));
		}
		SetProgressValue(progressBar2, 0);
		SetControlText(sizeLabel, Module.bz<string>(3368758243u));
		SetControlText(speedLabel2, Module.cb<string>(2527160718u));
		SetControlText(percentLabel2, Module.cc<string>(3525926197u));
		SetControlText(messageLabel, "");
		SetControlEnabled(cancelButton7, true);
	}

	/// <summary>
	/// Has no OS check. It re-enables cancelButton8, removes a file if present and touches a
	/// folder, then either clicks cancelButton5 or starts a program with targetPath.
	/// </summary>
	private void OnCleanupCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				SetControlEnabled(cancelButton8, true);
				if (FileExists(JoinPaths(GetStartupPath(), Module.bx<string>(544076976u))))
				{
					DeleteFile(JoinPaths(GetStartupPath(), Module.cb<string>(319745545u)));
				}
				TouchFilesInFolder(JoinPaths(GetStartupPath(), Module.cb<string>(2290551627u)));
				// As in the other handlers, isBusy decides between passing control to
				// cancelButton5 and launching a program.
				if (isBusy)
				{
					ClickButton(cancelButton5);
				}
				else
				{
					RunProcess(JoinPaths(GetStartupPath(), Module.cb<string>(3565160667u)), targetPath);
				}
				if (!isBusy)
				{
					SetControlText(statusLabel, Module.bx<string>(1064360921u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, Module.ca<string>(3478696107u));
				SetControlText(speedLabel2, Module.cc<string>(3934155602u));
				SetControlText(percentLabel2, Module.cb<string>(244013389u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(cancelButton8, true);
					logText = JoinThreeStrings(logText, Module.cc<string>(3922041932u), GetNewLine());
					ClickButton(cancelButton5);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}
				if (!isBusy)
				{
					SetControlText(statusLabel, Module.cc<string>(4180115328u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, Module.ca<string>(3478696107u));
				SetControlText(speedLabel2, Module.bx<string>(2927891607u));
				SetControlText(percentLabel2, Module.cc<string>(3525926197u));
				SetControlText(messageLabel, "");
			}
			return;
		}
		// Reached only when the worker failed. Here the log key differs from the one used in the
		// catch above.
		if (isBusy)
		{
			SetControlEnabled(cancelButton8, true);
			logText = JoinThreeStrings(logText, Module.bz<string>(3220674944u), GetNewLine());
			ClickButton(cancelButton5);
		}
		else
		{
			ShowMessageText(GetExceptionMessage(GetError(e)));
		}
		if (!isBusy)
		{
			SetControlText(statusLabel, Module.cc<string>(4180115328u));
		}
		SetProgressValue(progressBar2, 0);
		SetControlText(sizeLabel, Module.cc<string>(1005658685u));
		SetControlText(speedLabel2, Module.bx<string>(2927891607u));
		SetControlText(percentLabel2, Module.bx<string>(3999527620u));
		SetControlText(messageLabel, "");
		// cancelButton8 is enabled last on this path as well, so every path leaves it usable.
		SetControlEnabled(cancelButton8, true);
	}
}
