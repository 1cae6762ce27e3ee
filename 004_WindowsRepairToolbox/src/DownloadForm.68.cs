using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Every completion handler follows the same pattern. With no error it cleans up and then
	/// either opens the next screen or chains onward. It logs or reports failures and always resets
	/// the progress display for the next item.
	/// </summary>
	private void OnExtractCompleted2(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				SetControlEnabled(openButton, true);

				if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1455197119u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(2094795309u)));
				}

				TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1284937382u)));

				// When isBusy is set, items are processed in sequence. Clicking the next step's
				// button continues the chain instead of showing anything to the user.
				if (isBusy)
				{
					ClickButton(retryButton);
				}
				else
				{
					MainForm4 mainForm = new MainForm4();
					SetFormStartPosition(mainForm, FormStartPosition.CenterParent);
					ShowFormDialog(mainForm);
				}

				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.bo<string>(365963673u));
				}

				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bp<string>(356957266u));
				SetControlText(speedLabel2, Module.bn<string>(992591537u));
				SetControlText(percentLabel2, Module.br<string>(4018017296u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				// In a sequenced run, a failure is only appended to logText and the chain still
				// moves on, so one bad item does not stop the rest.
				if (isBusy)
				{
					SetControlEnabled(openButton, true);
					logText = ConcatThreeStrings(logText, Module.br<string>(4035366984u), GetNewLine());
					ClickButton(retryButton);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}

				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.bo<string>(365963673u));
				}

				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.br<string>(2422875169u));
				SetControlText(speedLabel2, Module.bq<string>(2276774881u));
				SetControlText(percentLabel2, Module.bp<string>(3154865585u));
				SetControlText(messageLabel, "");
			}
			return;
		}

		// This is the path for an exception raised by the worker itself, as opposed to one raised
		// while handling success above.
		if (isBusy)
		{
			SetControlEnabled(openButton, true);
			logText = ConcatThreeStrings(logText, Module.bq<string>(2081859232u), GetNewLine());
			ClickButton(retryButton);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}

		// The status label is only updated for a single manual run. In a sequenced run it is left
		// for the next step to set.
		if (!isBusy)
		{
			SetControlText(statusLabel4, Module.br<string>(585908927u));
		}

		// The progress reset runs on every path, so the next item always starts from zero.
		SetProgressValue(progressBar2, 0);
		SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
		SetControlText(speedLabel2, Module.bq<string>(2276774881u));
		SetControlText(percentLabel2, Module.bq<string>(1855218488u));
		SetControlText(messageLabel, "");
		SetControlEnabled(openButton, true);
	}

	/// <summary>
	/// Both branches do the same work. They differ only in the configuration loaded, the file
	/// launched and the status text, which are chosen by OS bitness.
	/// </summary>
	private void OnVerifyCompleted4(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				if (Is64BitOperatingSystem())
				{
					LoadConfigFields(Module.br<string>(279465962u));
					SetControlEnabled(retryButton, true);

					if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1367929293u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(1367929293u)));
					}

					TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3764887911u)));

					// A single run launches the prepared tool. A sequenced run hands on to the act
					// step instead.
					if (!isBusy)
					{
						LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(3072351115u)), fileName);
					}
					else
					{
						ClickButton(act);
					}

					if (!isBusy)
					{
						SetControlText(statusLabel4, Module.bo<string>(365963673u));
					}

					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bp<string>(356957266u));
					SetControlText(speedLabel2, Module.bp<string>(3926238014u));
					SetControlText(percentLabel2, Module.bo<string>(714427400u));
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadConfigFields(Module.bn<string>(1007271516u));
					SetControlEnabled(retryButton, true);

					if (FileExists(ConcatStrings(GetStartupPath(), Module.bo<string>(1367929293u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(1367929293u)));
					}

					TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(3764887911u)));

					if (!isBusy)
					{
						LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(65990372u)), fileName);
					}
					else
					{
						ClickButton(act);
					}

					if (!isBusy)
					{
						SetControlText(statusLabel4, Module.bp<string>(217654844u));
					}

					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bp<string>(356957266u));
					SetControlText(speedLabel2, Module.bo<string>(2517493795u));
					SetControlText(percentLabel2, Module.bn<string>(2462748266u));
					SetControlText(messageLabel, "");
				}
			}
			catch (Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(retryButton, true);
					logText = ConcatThreeStrings(logText, Module.bo<string>(3000107285u), GetNewLine());
					ClickButton(act);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}

				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.bq<string>(698920819u));
				}

				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.br<string>(2422875169u));
				SetControlText(speedLabel2, Module.bn<string>(992591537u));
				SetControlText(percentLabel2, Module.bq<string>(1855218488u));
				SetControlText(messageLabel, "");
			}
			return;
		}

		if (isBusy)
		{
			SetControlEnabled(retryButton, true);
			logText = ConcatThreeStrings(logText, Module.bn<string>(2363862295u), GetNewLine());
			ClickButton(act);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}

		if (!isBusy)
		{
			SetControlText(statusLabel4, Module.bq<string>(698920819u));
		}

		SetProgressValue(progressBar2, 0);
		SetControlText(bytesLabel2, Module.br<string>(2422875169u));
		SetControlText(speedLabel2, Module.bn<string>(992591537u));
		SetControlText(percentLabel2, Module.bn<string>(2462748266u));
		SetControlText(messageLabel, "");
		SetControlEnabled(retryButton, true);
	}

	/// <summary>
	/// In a sequenced run, a scan is followed by the ToggleButton04 step.
	/// </summary>
	private void OnScanCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				SetControlEnabled(act, true);

				if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2019908159u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(896257550u)));
				}

				TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3168424695u)));

				if (!isBusy)
				{
					LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(2948575336u)), fileName);
				}
				else
				{
					ClickButton(ToggleButton04);
				}

				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.bp<string>(217654844u));
				}

				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
				SetControlText(speedLabel2, Module.bq<string>(2276774881u));
				SetControlText(percentLabel2, Module.bo<string>(714427400u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(act, true);
					logText = ConcatThreeStrings(logText, Module.bq<string>(3709515227u), GetNewLine());
					ClickButton(ToggleButton04);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}

				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.bq<string>(698920819u));
				}

				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
				SetControlText(speedLabel2, Module.bq<string>(2276774881u));
				SetControlText(percentLabel2, Module.bq<string>(1855218488u));
				SetControlText(messageLabel, "");
			}
			return;
		}

		if (isBusy)
		{
			SetControlEnabled(act, true);
			logText = ConcatThreeStrings(logText, Module.bp<string>(2307489556u), GetNewLine());
			ClickButton(ToggleButton04);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}

		if (!isBusy)
		{
			SetControlText(statusLabel4, Module.bq<string>(698920819u));
		}

		SetProgressValue(progressBar2, 0);
		SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
		SetControlText(speedLabel2, Module.bo<string>(2517493795u));
		SetControlText(percentLabel2, Module.br<string>(4018017296u));
		SetControlText(messageLabel, "");
		SetControlEnabled(act, true);
	}

	/// <summary>
	/// Runs as DoWork. Any exception thrown here, including the rejection below, reaches the
	/// completed handler as the error.
	/// </summary>
	private void ExtractArchive3(object sender, DoWorkEventArgs e)
	{
		string archivePath = ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1544098590u), fileName2);
		string targetDirectory = ConcatStrings(GetStartupPath(), Module.br<string>(3494303466u));
		ZipFile zip = OpenZipFile(archivePath);
		try
		{
			IEnumerator<ZipEntry> entries = GetZipEntryEnumerator(zip);
			try
			{
				while (MoveNextItem(entries))
				{
					// The check runs per entry, so entries listed before a rejected one are
					// already on disk when extraction stops.
					if (!IsEntryInsideDirectory(entries.Current, targetDirectory))
					{
						throw new InvalidDataException("Archive entry is outside the target directory.");
					}
					ExtractEntry(entries.Current, targetDirectory);
				}
			}
			finally
			{
				// The enumerator is disposed before the archive that it reads from.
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
	/// Returns true only when the entry's full path stays at or under the directory. Relative parts
	/// such as ".." are resolved before the prefix test.
	/// </summary>
	private static bool IsEntryInsideDirectory(ZipEntry entry, string directory)
	{
		string separator = Path.DirectorySeparatorChar.ToString();
		string basePath = Path.GetFullPath(directory);
		// Without the trailing separator, a base of "C:\tools" would also match "C:\tools2\a.txt".
		if (!basePath.EndsWith(separator))
		{
			basePath += separator;
		}
		string entryPath = Path.GetFullPath(Path.Combine(basePath, entry.FileName));
		// The entry path gets a separator too, so an entry that resolves to the base directory
		// itself, such as ".", still passes the prefix test.
		if (!entryPath.EndsWith(separator))
		{
			entryPath += separator;
		}
		// Ignoring case matches how Windows compares paths. Otherwise the same folder spelled in a
		// different case would be rejected.
		return entryPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// In a sequenced run, compression is followed by the ToggleButton39 step. The temporary file
	/// removed here is the archive named by fileName2.
	/// </summary>
	private void OnCompressCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				SetControlEnabled(ToggleButton04, true);

				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1476965135u), fileName2)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1340142218u), fileName2));
				}

				TouchFilesInDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(805625692u)));

				if (!isBusy)
				{
					LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(3047797865u)), fileName);
				}
				else
				{
					ClickButton(ToggleButton39);
				}

				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.bp<string>(217654844u));
				}

				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bn<string>(3327349861u));
				SetControlText(speedLabel2, Module.bq<string>(2276774881u));
				SetControlText(percentLabel2, Module.bn<string>(2462748266u));
				SetControlText(messageLabel, "");
			}
			catch (Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(ToggleButton04, true);
					logText = ConcatThreeStrings(logText, Module.bq<string>(450497463u), GetNewLine());
					ClickButton(ToggleButton39);
				}
				else
				{
					ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				}

				if (!isBusy)
				{
					SetControlText(statusLabel4, Module.bq<string>(698920819u));
				}

				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bp<string>(356957266u));
				SetControlText(speedLabel2, Module.bn<string>(992591537u));
				SetControlText(percentLabel2, Module.bn<string>(2462748266u));
				SetControlText(messageLabel, "");
			}
			return;
		}

		if (isBusy)
		{
			SetControlEnabled(ToggleButton04, true);
			logText = ConcatThreeStrings(logText, Module.bp<string>(555068952u), GetNewLine());
			ClickButton(ToggleButton39);
		}
		else
		{
			ShowMessage(GetExceptionMessage(GetError(e)));
		}

		if (!isBusy)
		{
			SetControlText(statusLabel4, Module.bp<string>(217654844u));
		}

		SetProgressValue(progressBar2, 0);
		SetControlText(bytesLabel2, Module.br<string>(2422875169u));
		SetControlText(speedLabel2, Module.bp<string>(3926238014u));
		SetControlText(percentLabel2, Module.bo<string>(714427400u));
		SetControlText(messageLabel, "");
		SetControlEnabled(ToggleButton04, true);
	}
}
