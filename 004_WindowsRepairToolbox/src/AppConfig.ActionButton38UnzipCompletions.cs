/*
 * Runs and finishes a chain of archive extractions on the form: the background step unpacks a zip
 * from the startup folder, and three completion handlers decide what follows. On success, two of
 * the handlers first read a config chosen by Is64BitOperatingSystem. Each handler then deletes one
 * file if it exists, calls TouchFilesRecursive on a folder, and either clicks the next button of
 * the chain when isBusy is set or launches a program from the startup folder with fileName. The
 * chain runs from cancelButton2 to ActionButton38, from ActionButton38 to cancelButton15, and from
 * cancelButton15 to actionButton. On failure the chain still continues while isBusy is set, with a
 * line appended to logText, and the error is shown. Every outcome zeroes progressBar2 and resets
 * the byte, speed, percent and message labels, which all of these steps share.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ionic.Zip;

#endregion Using Directives


public partial class AppConfig : Form
{
	#region UserInterface

	/// <summary>
	/// Finishes an extraction: applies the settings for the current platform and launches the tool.
	/// </summary>
	private void OnCancelButton2UnzipCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		// When GetAsyncError(e) is null the success path runs; any other value takes the else
		// branch, which skips the file steps and only reports and resets.
		if (GetAsyncError(e) == null)
		{
			// An exception from the file and process steps lands in the catch block, which still
			// resets the shared display so no stale progress remains.
			try
			{
				// The bitness picks the config that is read; the two branches also differ in the
				// file checked and deleted and in the program launched.
				if (Is64BitOperatingSystem())
				{
					ReadConfig(Module.bp<string>(1616353708u));
					// The button is re-enabled before the hand-off, so it is usable again whether
					// the chain continues or a program is launched.
					SetEnabled(cancelButton2, true);
					if (FileExists(JoinStrings(GetStartupPath(), Module.bm<string>(3364637343u))))
					{
						DeleteFile(JoinStrings(GetStartupPath(), Module.bn<string>(4260816348u)));
					}
					TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bm<string>(528729285u)));
					// With isBusy set, control passes to the next step by clicking ActionButton38;
					// with it clear, the extracted program is launched instead, passing fileName.
					if (isBusy)
					{
						PerformButtonClick(ActionButton38);
					}
					else
					{
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bn<string>(3813314796u)), fileName);
					}
					// While the chain runs the status label is left alone, so only a standalone
					// run writes a final status.
					if (!isBusy)
					{
						SetControlText(statusLabel5, Module.bp<string>(2040010469u));
					}
					// Progress and the three counters are cleared for the next operation that uses
					// the same controls.
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bm<string>(2440205788u));
					SetControlText(speedLabel2, Module.bm<string>(3354273200u));
					SetControlText(percentLabel2, Module.bm<string>(521238993u));
					SetControlText(messageLabel, "");
				}
				else
				{
					ReadConfig(Module.bn<string>(1204374658u));
					SetEnabled(cancelButton2, true);
					if (FileExists(JoinStrings(GetStartupPath(), Module.bp<string>(2244261186u))))
					{
						DeleteFile(JoinStrings(GetStartupPath(), Module.bm<string>(3364637343u)));
					}
					TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bm<string>(528729285u)));
					if (isBusy)
					{
						PerformButtonClick(ActionButton38);
					}
					else
					{
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(91545999u)), fileName);
					}
					if (!isBusy)
					{
						SetControlText(statusLabel5, Module.bo<string>(2413234214u));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bm<string>(2440205788u));
					SetControlText(speedLabel2, Module.bo<string>(1745737952u));
					SetControlText(percentLabel2, Module.bp<string>(3675375548u));
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				// During a chain, a failure still re-enables this button, logs a line and moves on
				// to ActionButton38 before the error is shown, so one failed step does not halt
				// the rest.
				if (isBusy)
				{
					SetEnabled(cancelButton2, true);
					logText = JoinThreeStrings(logText, Module.bo<string>(1350129999u), GetNewLine());
					PerformButtonClick(ActionButton38);
				}
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				// Outside a chain the button is re-enabled here, after the error is shown.
				if (!isBusy)
				{
					SetEnabled(cancelButton2, true);
					SetControlText(statusLabel5, Module.bn<string>(3347792195u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bn<string>(3163523109u));
				SetControlText(speedLabel2, Module.bq<string>(3950612616u));
				SetControlText(percentLabel2, Module.bn<string>(26204178u));
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			// The worker's own error follows the same order as the catch block: when busy,
			// continue the chain and log first, then report through ShowMessageText.
			if (isBusy)
			{
				SetEnabled(cancelButton2, true);
				logText = JoinThreeStrings(logText, Module.bn<string>(3589564020u), GetNewLine());
				PerformButtonClick(ActionButton38);
			}
			ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
			if (!isBusy)
			{
				SetControlText(statusLabel5, Module.bn<string>(3347792195u));
			}
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bq<string>(536491620u));
			SetControlText(speedLabel2, Module.bo<string>(1745737952u));
			SetControlText(percentLabel2, Module.bm<string>(521238993u));
			SetControlText(messageLabel, "");
			// cancelButton2 is enabled again at the very end, so on this path it ends up enabled
			// whether or not isBusy was set.
			SetEnabled(cancelButton2, true);
		}
	}

	/// <summary>
	/// Finishes a cancelled operation and resets the status display.
	/// </summary>
	private void OnActionButton38UnzipCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		// This handler reads no config and has no platform branch; it continues the chain with
		// cancelButton15.
		if (GetAsyncError(e) == null)
		{
			try
			{
				SetEnabled(ActionButton38, true);
				if (FileExists(JoinStrings(GetStartupPath(), Module.bn<string>(1094219066u))))
				{
					DeleteFile(JoinStrings(GetStartupPath(), Module.bo<string>(4108524161u)));
				}
				TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bq<string>(330657790u)));
				// When isBusy is set the chain goes on to cancelButton15; otherwise the program
				// under the startup folder is launched with fileName.
				if (isBusy)
				{
					PerformButtonClick(cancelButton15);
				}
				else
				{
					LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(1285990654u)), fileName);
				}
				if (!isBusy)
				{
					SetControlText(statusLabel5, Module.bp<string>(2040010469u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bn<string>(3163523109u));
				SetControlText(speedLabel2, Module.bm<string>(3354273200u));
				SetControlText(percentLabel2, Module.bn<string>(26204178u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				if (isBusy)
				{
					SetEnabled(ActionButton38, true);
					logText = JoinThreeStrings(logText, Module.bp<string>(3600050239u), GetNewLine());
					PerformButtonClick(cancelButton15);
				}
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (!isBusy)
				{
					SetControlText(statusLabel5, Module.bn<string>(3347792195u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
				SetControlText(speedLabel2, Module.bn<string>(3275398497u));
				SetControlText(percentLabel2, Module.bm<string>(521238993u));
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			if (isBusy)
			{
				SetEnabled(ActionButton38, true);
				logText = JoinThreeStrings(logText, Module.bm<string>(2424705272u), GetNewLine());
				PerformButtonClick(cancelButton15);
			}
			ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
			if (!isBusy)
			{
				SetControlText(statusLabel5, Module.bm<string>(742342726u));
			}
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bm<string>(2440205788u));
			SetControlText(speedLabel2, Module.bo<string>(1745737952u));
			SetControlText(percentLabel2, Module.bo<string>(2442420873u));
			SetControlText(messageLabel, "");
			// On this path ActionButton38 is enabled in both modes, whereas in the catch block
			// above it is enabled only when isBusy is set.
			SetEnabled(ActionButton38, true);
		}
	}

	/// <summary>
	/// Finishes a verification: applies the settings for the current platform and launches the tool.
	/// </summary>
	private void OnCancelButton15UnzipCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				// Both branches launch the same program path; they differ only in the config read
				// and in the files checked, deleted and touched.
				if (Is64BitOperatingSystem())
				{
					ReadConfig(Module.bq<string>(3546833761u));
					SetEnabled(cancelButton15, true);
					if (FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(2890092400u))))
					{
						DeleteFile(JoinStrings(GetStartupPath(), Module.bo<string>(754907928u)));
					}
					TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bm<string>(1246763500u)));
					if (isBusy)
					{
						// cancelButton15 hands off to actionButton, the last step of the chain.
						PerformButtonClick(actionButton);
					}
					else
					{
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bp<string>(2554890195u)), fileName);
					}
					if (!isBusy)
					{
						SetControlText(statusLabel5, Module.bn<string>(3347792195u));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
					SetControlText(speedLabel2, Module.bp<string>(2562673335u));
					SetControlText(percentLabel2, Module.bm<string>(521238993u));
					SetControlText(messageLabel, "");
				}
				else
				{
					ReadConfig(Module.bn<string>(53254156u));
					SetEnabled(cancelButton15, true);
					if (FileExists(JoinStrings(GetStartupPath(), Module.bm<string>(4210863592u))))
					{
						DeleteFile(JoinStrings(GetStartupPath(), Module.bp<string>(2513375759u)));
					}
					TouchFilesRecursive(JoinStrings(GetStartupPath(), Module.bn<string>(427774805u)));
					if (isBusy)
					{
						PerformButtonClick(actionButton);
					}
					else
					{
						LaunchProcess(JoinStrings(GetStartupPath(), Module.bp<string>(2554890195u)), fileName);
					}
					if (!isBusy)
					{
						SetControlText(statusLabel5, Module.bm<string>(742342726u));
					}
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
					SetControlText(speedLabel2, Module.bm<string>(3354273200u));
					SetControlText(percentLabel2, Module.bn<string>(26204178u));
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				// The text appended here is the same as in the worker-error branch below, so the
				// log entry does not tell the two failure sources apart.
				if (isBusy)
				{
					SetEnabled(cancelButton15, true);
					logText = JoinThreeStrings(logText, Module.bp<string>(2179881326u), GetNewLine());
					PerformButtonClick(actionButton);
				}
				ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				if (!isBusy)
				{
					SetEnabled(cancelButton15, true);
					SetControlText(statusLabel5, Module.bo<string>(2413234214u));
				}
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bp<string>(1182964755u));
				SetControlText(speedLabel2, Module.bn<string>(3275398497u));
				SetControlText(percentLabel2, Module.bp<string>(3675375548u));
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			if (isBusy)
			{
				SetEnabled(cancelButton15, true);
				logText = JoinThreeStrings(logText, Module.bp<string>(2179881326u), GetNewLine());
				PerformButtonClick(actionButton);
			}
			ShowMessageText(GetExceptionMessage(GetAsyncError(e)));
			if (!isBusy)
			{
				SetControlText(statusLabel5, Module.bq<string>(3777308918u));
			}
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bo<string>(1242992748u));
			SetControlText(speedLabel2, Module.bo<string>(1745737952u));
			SetControlText(percentLabel2, Module.bo<string>(2442420873u));
			SetControlText(messageLabel, "");
			SetEnabled(cancelButton15, true);
		}
	}

	/// <summary>
	/// Extracts every entry of the downloaded archive into the target folder.
	/// </summary>
	private void ExtractArchive(object sender, DoWorkEventArgs e)
	{
		// The archive path joins the startup folder, a fixed segment and fileName, so fileName
		// must be set before this work starts; the target is a fixed folder under the startup
		// path.
		string archivePath = JoinThreeStrings(GetStartupPath(), Module.bo<string>(3513302090u), fileName);
		string targetPath = JoinStrings(GetStartupPath(), Module.bp<string>(1446404394u));
		// If opening throws, neither try block is entered and the exception leaves this method,
		// which BackgroundWorker passes to the completion handler as its error.
		ZipFile zip = OpenZipFile(archivePath);
		try
		{
			// The nested finally blocks dispose the enumerator first and then the zip, even when
			// an extraction throws.
			IEnumerator<ZipEntry> entries = GetZipEntryEnumerator(zip);
			try
			{
				// An archive with no entries ends the loop at once, extracts nothing and raises no
				// error.
				while (MoveNext(entries))
				{
					// Every entry goes to the same target folder; an exception from one entry
					// stops the loop, so later entries are not extracted.
					ExtractZipEntry(entries.Current, targetPath);
				}
			}
			finally
			{
				if (entries != null)
				{
					DisposeObject(entries);
				}
			}
		}
		finally
		{
			// The zip is released last, after the enumerator over its entries has been disposed.
			if (zip != null)
			{
				DisposeObject(zip);
			}
		}
	}
	#endregion UserInterface

}
