public partial class DownloadForm : System.Windows.Forms.Form
{
	/// <summary>
	/// Checks that the entry's resolved destination lies inside baseDir before extracting, and
	/// throws instead of extracting if it does not. Each extraction loop in this class sends every
	/// archive entry through this method.
	/// </summary>
	private void ExtractEntryInto(Ionic.Zip.ZipEntry entry, string baseDir)
	{
		// GetFullPath turns a relative baseDir into an absolute one, so both sides of the prefix
		// test below use the same absolute form.
		string root = System.IO.Path.GetFullPath(baseDir);
		// The trailing separator makes the prefix test match whole folder names. Without it, root
		// "C:\app\tools" would accept an entry "..\toolsX\a.dll", which resolves to
		// "C:\app\toolsX\a.dll" and begins with the same characters.
		if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString(), System.StringComparison.Ordinal))
		{
			root += System.IO.Path.DirectorySeparatorChar;
		}
		// GetFullPath collapses "." and ".." segments, so "sub\..\..\x" resolves above root. If
		// the entry name is rooted, Combine returns it unchanged and the prefix test rejects it.
		string target = System.IO.Path.GetFullPath(System.IO.Path.Combine(root, entry.FileName));
		// The comparison is ordinal and ignores case, so "C:\App\" and "c:\app\" count as the same
		// folder.
		if (!target.StartsWith(root, System.StringComparison.OrdinalIgnoreCase))
		{
			// Throwing ends the enclosing loop, so entries after this one are not extracted. The
			// finally blocks in the caller still dispose the enumerator and the archive.
			throw new System.IO.IOException("Archive entry path is outside the extraction folder: " + entry.FileName);
		}
		// The check only validates the path. The write itself goes to ExtractZipEntry with the
		// original baseDir, not the normalized root.
		ExtractZipEntry(entry, baseDir);
	}

	/// <summary>
	/// DoWork handler that opens the archive at startup path + fragment + fileName and extracts
	/// every entry into a fixed folder under the startup path. Any exception here leaves the
	/// handler and reaches OnExtractCompleted through its event args.
	/// </summary>
	private void ExtractEntries(object sender, System.ComponentModel.DoWorkEventArgs e)
	{
		string archivePath = ConcatThreeStrings(GetStartupPath(), Module.bt<string>(1793760335u), fileName);
		string path = ConcatText(GetStartupPath(), Module.bw<string>(3235882891u));
		// The nested try/finally blocks dispose the enumerator first and then the archive, even
		// when ExtractEntryInto throws partway through.
		Ionic.Zip.ZipFile zipFile = OpenZipFile(archivePath);
		try
		{
			System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> enumerator = GetZipEntries(zipFile);
			try
			{
				while (MoveToNextItem(enumerator))
				{
					ExtractEntryInto(enumerator.Current, path);
				}
			}
			finally
			{
				// The null test lets the finally run without error if GetZipEntries returned
				// nothing.
				if (enumerator != null)
				{
					DisposeObject(enumerator);
				}
			}
		}
		finally
		{
			if (zipFile != null)
			{
				DisposeObject(zipFile);
			}
		}
	}

	/// <summary>
	/// Completion handler for ExtractEntries. It has three outcomes: normal completion, an
	/// exception thrown inside this handler, and an error from the background work. Each outcome
	/// re-enables closeButton2 and resets the progress controls.
	/// </summary>
	private void OnExtractCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				SetControlEnabled(closeButton2, true);
				// The archive is removed only on this success path. Both failure paths below leave
				// it on disk.
				if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(835638527u), fileName)))
				{
					DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3322164748u), fileName));
				}
				// When isBusy is false, the extracted tool is launched with targetPath as its
				// argument. When it is true, cancelButton6 is clicked through code instead, and
				// nothing is launched.
				if (!isBusy)
				{
					LaunchProcess(ConcatText(GetStartupPath(), Module.bv<string>(317693975u)), targetPath);
				}
				else
				{
					ClickButton(cancelButton6);
				}
				// These resets set progress to 0 and clear messageLabel, so the form shows no
				// stale figures from the finished transfer.
				SetControlText(statusLabel, Module.bv<string>(347794699u));
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
				SetControlText(speedLabel2, Module.bu<string>(3038667837u));
				SetControlText(percentLabel2, Module.bt<string>(1241430882u));
				SetControlText(messageLabel, "");
			}
			catch (System.Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(closeButton2, true);
					// When isBusy is set, the failure is appended to logText followed by a newline
					// rather than shown in a message box, and cancelButton6 is still clicked.
					logText = ConcatThreeStrings(logText, Module.bs<string>(1269691023u), GetNewLine());
					ClickButton(cancelButton6);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				SetControlText(statusLabel, Module.bu<string>(4146478717u));
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
				SetControlText(speedLabel2, Module.bt<string>(2046252179u));
				SetControlText(percentLabel2, Module.bw<string>(4170348049u));
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			// A failure during extraction, including the IOException from ExtractEntryInto,
			// arrives here rather than as a thrown exception.
			if (isBusy)
			{
				SetControlEnabled(closeButton2, true);
				logText = ConcatThreeStrings(logText, Module.bu<string>(3032736488u), GetNewLine());
				ClickButton(cancelButton6);
			}
			else
			{
				ShowMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			SetControlText(statusLabel, Module.bs<string>(1096461824u));
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bu<string>(542910478u));
			SetControlText(speedLabel2, Module.bt<string>(2046252179u));
			SetControlText(percentLabel2, Module.bu<string>(2562652918u));
			SetControlText(messageLabel, "");
			// closeButton2 is enabled on every path through this branch, whether or not isBusy is
			// set.
			SetControlEnabled(closeButton2, true);
		}
	}

	/// <summary>
	/// DoWork handler whose 64-bit and 32-bit branches each load their own config, open their own
	/// archive path and extract into their own folder. The loop, path check and disposal order
	/// match ExtractEntries.
	/// </summary>
	private void ExtractFromBackup(object sender, System.ComponentModel.DoWorkEventArgs e)
	{
		if (Is64BitOperatingSystem())
		{
			// The config is loaded before the archive is opened, so it happens even if opening or
			// extraction then fails.
			LoadConfigXml(Module.bu<string>(3995599351u));
			string archivePath = ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3088099430u), fileName);
			string path = ConcatText(GetStartupPath(), Module.bu<string>(3078519426u));
			Ionic.Zip.ZipFile zipFile = OpenZipFile(archivePath);
			try
			{
				System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> enumerator = GetZipEntries(zipFile);
				try
				{
					while (MoveToNextItem(enumerator))
					{
						ExtractEntryInto(enumerator.Current, path);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeObject(enumerator);
					}
				}
			}
			finally
			{
				if (zipFile != null)
				{
					DisposeObject(zipFile);
				}
			}
		}
		else
		{
			// The 32-bit branch repeats the 64-bit steps with different config, archive and target
			// strings.
			LoadConfigXml(Module.bw<string>(3481889307u));
			string archivePath2 = ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2602504507u), fileName);
			string path2 = ConcatText(GetStartupPath(), Module.bs<string>(3442281825u));
			Ionic.Zip.ZipFile zipFile2 = OpenZipFile(archivePath2);
			try
			{
				System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> enumerator2 = GetZipEntries(zipFile2);
				try
				{
					while (MoveToNextItem(enumerator2))
					{
						ExtractEntryInto(enumerator2.Current, path2);
					}
				}
				finally
				{
					if (enumerator2 != null)
					{
						DisposeObject(enumerator2);
					}
				}
			}
			finally
			{
				if (zipFile2 != null)
				{
					DisposeObject(zipFile2);
				}
			}
		}
	}

	/// <summary>
	/// Completion handler for ExtractFromBackup. It follows the same pattern as OnExtractCompleted,
	/// but enables cancelButton6 and clicks ToolButtonFour instead of closeButton2 and
	/// cancelButton6.
	/// </summary>
	private void OnBackupCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				// Bitness is tested again here because the folder to launch from depends on it.
				if (Is64BitOperatingSystem())
				{
					LoadConfigXml(Module.bv<string>(1386126473u));
					SetControlEnabled(cancelButton6, true);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(954506013u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3088099430u), fileName));
					}
					if (!isBusy)
					{
						// This launch path uses the same folder string that ExtractFromBackup's
						// 64-bit branch extracted into, so the launched program comes from the
						// freshly extracted files.
						LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(3078519426u)), targetPath);
					}
					else
					{
						// In busy mode, control passes to ToolButtonFour rather than to the
						// launched tool.
						ClickButton(ToolButtonFour);
					}
					SetControlText(statusLabel, Module.bs<string>(1096461824u));
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
					SetControlText(speedLabel2, Module.bw<string>(933747176u));
					SetControlText(percentLabel2, Module.bw<string>(4170348049u));
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadConfigXml(Module.bw<string>(3481889307u));
					SetControlEnabled(cancelButton6, true);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2602504507u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(954506013u), fileName));
					}
					if (!isBusy)
					{
						// The 32-bit launch folder likewise matches the one ExtractFromBackup's
						// 32-bit branch used.
						LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(3442281825u)), targetPath);
					}
					else
					{
						ClickButton(ToolButtonFour);
					}
					SetControlText(statusLabel, Module.bu<string>(4146478717u));
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
					SetControlText(speedLabel2, Module.bt<string>(2046252179u));
					SetControlText(percentLabel2, Module.bu<string>(2562652918u));
					SetControlText(messageLabel, "");
				}
			}
			catch (System.Exception ex)
			{
				if (isBusy)
				{
					SetControlEnabled(cancelButton6, true);
					// Each handler appends its own string to logText, so a run with several
					// failures leaves one line per failed step.
					logText = ConcatThreeStrings(logText, Module.bw<string>(639078311u), GetNewLine());
					ClickButton(ToolButtonFour);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				SetControlText(statusLabel, Module.bs<string>(1096461824u));
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
				SetControlText(speedLabel2, Module.bv<string>(4096091595u));
				SetControlText(percentLabel2, Module.bw<string>(4170348049u));
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			if (isBusy)
			{
				// cancelButton6 is enabled here and again at the end of the branch, so it ends up
				// enabled whether or not isBusy is set.
				SetControlEnabled(cancelButton6, true);
				logText = ConcatThreeStrings(logText, Module.bu<string>(106747148u), GetNewLine());
				ClickButton(ToolButtonFour);
			}
			else
			{
				ShowMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			SetControlText(statusLabel, Module.bt<string>(2163688915u));
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bu<string>(542910478u));
			SetControlText(speedLabel2, Module.bt<string>(2046252179u));
			SetControlText(percentLabel2, Module.bs<string>(4265007045u));
			SetControlText(messageLabel, "");
			SetControlEnabled(cancelButton6, true);
		}
	}

	/// <summary>
	/// DoWork handler that extracts into a folder chosen by OS bitness. Both branches open the same
	/// archive string but load different configs and use different target folders.
	/// </summary>
	private void ExtractFromSource(object sender, System.ComponentModel.DoWorkEventArgs e)
	{
		if (Is64BitOperatingSystem())
		{
			LoadConfigXml(Module.bv<string>(4008392627u));
			string archivePath = ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2095266738u), fileName);
			string path = ConcatText(GetStartupPath(), Module.bw<string>(48842524u));
			Ionic.Zip.ZipFile zipFile = OpenZipFile(archivePath);
			try
			{
				System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> enumerator = GetZipEntries(zipFile);
				try
				{
					while (MoveToNextItem(enumerator))
					{
						// Each entry passes through ExtractEntryInto, so an entry whose path
						// escapes the folder aborts the whole job.
						ExtractEntryInto(enumerator.Current, path);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						DisposeObject(enumerator);
					}
				}
			}
			finally
			{
				if (zipFile != null)
				{
					DisposeObject(zipFile);
				}
			}
		}
		else
		{
			// Only the config and the target folder differ from the 64-bit branch. The archive
			// path is built from the same string.
			LoadConfigXml(Module.bv<string>(2281910787u));
			string archivePath2 = ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2095266738u), fileName);
			string path2 = ConcatText(GetStartupPath(), Module.bt<string>(349169343u));
			Ionic.Zip.ZipFile zipFile2 = OpenZipFile(archivePath2);
			try
			{
				System.Collections.Generic.IEnumerator<Ionic.Zip.ZipEntry> enumerator2 = GetZipEntries(zipFile2);
				try
				{
					while (MoveToNextItem(enumerator2))
					{
						ExtractEntryInto(enumerator2.Current, path2);
					}
				}
				finally
				{
					if (enumerator2 != null)
					{
						DisposeObject(enumerator2);
					}
				}
			}
			finally
			{
				if (zipFile2 != null)
				{
					DisposeObject(zipFile2);
				}
			}
		}
	}

	/// <summary>
	/// Completion handler for ExtractFromSource. It enables ToolButtonFour and, in busy mode,
	/// clicks ToolButtonThirteen, so busy mode moves from this step to the one behind that button.
	/// </summary>
	private void OnSourceCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
	{
		if (GetAsyncError(e) == null)
		{
			try
			{
				// Each branch launches from the folder its ExtractFromSource branch extracted into;
				// the archive checked and deleted and the label texts also differ.
				if (Is64BitOperatingSystem())
				{
					LoadConfigXml(Module.bw<string>(848363376u));
					// ToolButtonFour is enabled before the delete and the launch, so it stays
					// enabled even if either of them throws into the catch below.
					SetControlEnabled(ToolButtonFour, true);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(4941001u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(2095266738u), fileName));
					}
					// Without isBusy, the launch receives targetPath as its argument.
					if (!isBusy)
					{
						LaunchProcess(ConcatText(GetStartupPath(), Module.bw<string>(48842524u)), targetPath);
					}
					else
					{
						ClickButton(ToolButtonThirteen);
					}
					SetControlText(statusLabel, Module.bs<string>(1096461824u));
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
					SetControlText(speedLabel2, Module.bs<string>(3939600832u));
					SetControlText(percentLabel2, Module.bv<string>(3087092840u));
					SetControlText(messageLabel, "");
				}
				else
				{
					LoadConfigXml(Module.bs<string>(3236600520u));
					SetControlEnabled(ToolButtonFour, true);
					if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(774920674u), fileName)))
					{
						DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(4941001u), fileName));
					}
					if (!isBusy)
					{
						LaunchProcess(ConcatText(GetStartupPath(), Module.bt<string>(349169343u)), targetPath);
					}
					else
					{
						ClickButton(ToolButtonThirteen);
					}
					SetControlText(statusLabel, Module.bu<string>(4146478717u));
					SetProgressValue(progressBar2, 0);
					SetControlText(bytesLabel2, Module.bu<string>(542910478u));
					SetControlText(speedLabel2, Module.bt<string>(2046252179u));
					SetControlText(percentLabel2, Module.bw<string>(4170348049u));
					SetControlText(messageLabel, "");
				}
			}
			catch (System.Exception ex)
			{
				// Exceptions raised by the delete or the launch in either branch are handled here
				// identically, without regard to bitness.
				if (isBusy)
				{
					SetControlEnabled(ToolButtonFour, true);
					logText = ConcatThreeStrings(logText, Module.bw<string>(2497863643u), GetNewLine());
					ClickButton(ToolButtonThirteen);
				}
				else
				{
					ShowMessage(GetExceptionMessage(ex));
				}
				SetControlText(statusLabel, Module.bu<string>(4146478717u));
				SetProgressValue(progressBar2, 0);
				SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
				SetControlText(speedLabel2, Module.bu<string>(3038667837u));
				SetControlText(percentLabel2, Module.bu<string>(2562652918u));
				SetControlText(messageLabel, "");
			}
		}
		else
		{
			// A failed ExtractFromSource job, including a rejected entry path, is reported in
			// logText in busy mode and in a message box otherwise.
			if (isBusy)
			{
				SetControlEnabled(ToolButtonFour, true);
				logText = ConcatThreeStrings(logText, Module.bu<string>(2242172352u), GetNewLine());
				ClickButton(ToolButtonThirteen);
			}
			else
			{
				ShowMessage(GetExceptionMessage(GetAsyncError(e)));
			}
			SetControlText(statusLabel, Module.bu<string>(4146478717u));
			SetProgressValue(progressBar2, 0);
			SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
			SetControlText(speedLabel2, Module.bt<string>(2046252179u));
			SetControlText(percentLabel2, Module.bs<string>(4265007045u));
			SetControlText(messageLabel, "");
			// This makes sure ToolButtonFour is enabled after a failure even when isBusy is false.
			SetControlEnabled(ToolButtonFour, true);
		}
	}
}
