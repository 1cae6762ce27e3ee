/*
 * This partial DownloadForm class holds BackgroundWorker handlers. DoWork methods remove items,
 * files, folders or processes, and RunWorkerCompleted methods check the worker's error and then
 * either start the next step or report the failure. When there is no error, each completion
 * handler calls RunStepOne through RunStepFour, RefreshFiles or the first-step install code, so
 * steps are chained by completion events rather than by direct calls. When there is an error, the
 * handler shows a message built from Module strings and the exception text, then calls
 * ResetControlStates or re-enables a button. The DoWork methods use the startup path, the
 * configPath field and the webClient field shared with the rest of the form.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

public partial class DownloadForm : System.Windows.Forms.Form
{
	/// <summary>
	/// On success it chooses one of two branches by OS bitness. Each branch loads a config, deletes
	/// a file under the startup path if the checked path exists, runs a process with arguments,
	/// then re-enables LicenseActionButton6 and resets the progress display.
	/// </summary>
	private void OnFirstStepCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		// A null error means DoWork finished without throwing. A non-null error skips both
		// branches and goes to the else block at the end.
		if (GetError(e) == null)
		{
			try
			{
				// The two branches have the same shape and differ only in the Module strings they
				// pass, so a change to one branch usually needs the matching change in the other.
				if (Is64BitOs())
				{
					LoadConfig(Module.ca<string>(3482515877u));
					SetControlEnabled(LicenseActionButton6, true);
					// DeleteFile runs only when FileExists finds the checked path. When nothing is
					// there, the method goes straight on to RunProcess.
					if (FileExists(JoinPaths(GetStartupPath(), Module.ca<string>(2607323575u))))
					{
						DeleteFile(JoinPaths(GetStartupPath(), Module.bz<string>(3903473815u)));
					}
					// The executable path is joined to the startup path and given an argument
					// string. If the start throws, the catch below still restores the button and
					// the progress display.
					RunProcess(JoinPaths(GetStartupPath(), Module.cb<string>(1734205076u)), Module.bx<string>(2868928899u));
					SetControlText(LicenseActionButton6, Module.cc<string>(589845180u));
					SetChecked(LicenseCheckBox6, true);
					// The progress bar returns to 0 and all three labels are rewritten, so the
					// next run starts from a blank display.
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel, Module.bx<string>(4005143116u));
					SetControlText(speedLabel2, Module.bx<string>(2927891607u));
					SetControlText(percentLabel2, Module.bz<string>(2692730507u));
				}
				else
				{
					LoadConfig(Module.ca<string>(2996977840u));
					SetControlEnabled(LicenseActionButton6, true);
					if (FileExists(JoinPaths(GetStartupPath(), Module.bz<string>(3903473815u))))
					{
						DeleteFile(JoinPaths(GetStartupPath(), Module.cc<string>(76806417u)));
					}
					RunProcess(JoinPaths(GetStartupPath(), Module.cc<string>(912805048u)), Module.bz<string>(3442736916u));
					SetControlText(LicenseActionButton6, Module.ca<string>(53580980u));
					SetChecked(LicenseCheckBox6, true);
					SetProgressValue(progressBar2, 0);
					SetControlText(sizeLabel, Module.cc<string>(1005658685u));
					SetControlText(speedLabel2, Module.cb<string>(2527160718u));
					SetControlText(percentLabel2, Module.cc<string>(3525926197u));
				}
			}
			catch (Exception ex)
			{
				// Any exception from the try block lands here, whether from the config load, the
				// delete or the process start. The same controls are reset as on success, so the
				// button is never left disabled.
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				SetControlText(LicenseActionButton6, Module.cb<string>(2260112560u));
				SetControlEnabled(LicenseActionButton6, true);
				SetChecked(LicenseCheckBox6, true);
				SetProgressValue(progressBar2, 0);
				SetControlText(sizeLabel, Module.cb<string>(2179062197u));
				SetControlText(speedLabel2, Module.bz<string>(2578376930u));
				SetControlText(percentLabel2, Module.cb<string>(244013389u));
			}
		}
		else
		{
			// On a worker error the message goes through ShowMessageText rather than a message
			// box. The progress display is cleared, and the button is re-enabled with a different
			// caption.
			ShowMessageText(GetExceptionMessage(GetError(e)));
			SetProgressValue(progressBar2, 0);
			SetControlText(sizeLabel, Module.bx<string>(4005143116u));
			SetControlText(speedLabel2, Module.cb<string>(2527160718u));
			SetControlText(percentLabel2, Module.cc<string>(3525926197u));
			SetControlEnabled(LicenseActionButton6, true);
			SetControlText(LicenseActionButton6, Module.bx<string>(4221303133u));
		}
	}

	/// <summary>
	/// This runs on the worker thread. It kills processes by name, cancels any active download,
	/// clears the ReadOnly flag on matching files, then clears, deletes or creates folders under
	/// the startup path. Yes/No prompts decide which folders are deleted.
	/// </summary>
	private void CollectReadOnlyFiles(object sender, DoWorkEventArgs e)
	{
		Process[] processes = GetProcessesNamed(Module.ca<string>(3759097405u));
		// Every process with the first name is killed. The second name is chosen by OS bitness at
		// the branch below.
		for (int i = 0; i < processes.Length; i++)
		{
			KillProcess(processes[i]);
		}
		if (!Is64BitOs())
		{
			processes = GetProcessesNamed(Module.bx<string>(3569942176u));
		}
		else
		{
			processes = GetProcessesNamed(Module.cc<string>(20609688u));
		}
		for (int i = 0; i < processes.Length; i++)
		{
			KillProcess(processes[i]);
		}
		// Cancelling and nulling the field here means any other code that checks webClient sees no
		// active download.
		if (webClient != null)
		{
			CancelDownload(webClient);
			webClient = null;
		}
		if (DirectoryExists(JoinPaths(GetStartupPath(), Module.bz<string>(1562862960u))))
		{
			// The search pattern is applied through all subdirectories, not just the top folder.
			FileInfo[] files = GetFilesMatching(CreateDirectoryInfo(JoinPaths(GetStartupPath(), Module.bx<string>(3799253789u))), Module.bz<string>(2571857701u), SearchOption.AllDirectories);
			for (int i = 0; i < files.Length; i++)
			{
				FileInfo file = files[i];
				// Masking with ~ReadOnly clears only that one flag: a file marked ReadOnly |
				// Archive ends up as Archive alone. This runs before any folder below is purged or
				// deleted.
				SetAttributes(file, GetAttributes(file) & ~FileAttributes.ReadOnly);
			}
			if (FileExists(JoinPaths(GetStartupPath(), Module.cc<string>(2415580327u))))
			{
				// The default button is Button2 (No). Any answer other than Yes purges one folder
				// only. Yes first deletes another tree and then purges.
				if (ShowMessageBox(Module.cc<string>(1606073821u), Module.cc<string>(1464291657u), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
				{
					PurgeDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(3092981488u)));
				}
				else
				{
					DeleteTree(JoinPaths(GetStartupPath(), Module.bz<string>(2457504124u)));
					PurgeDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(3799253789u)));
				}
			}
			// The second prompt appears only when the folder exists and HasNoEntries returns
			// false. An absent or empty folder goes straight to the purge in the else block.
			if (DirectoryExists(JoinPaths(GetStartupPath(), Module.ca<string>(4036809774u))) && !HasNoEntries(JoinPaths(GetStartupPath(), Module.ca<string>(4036809774u))))
			{
				if (ShowMessageBox(Module.cc<string>(3576329764u), Module.cb<string>(2976173851u), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
				{
					DeleteTree(JoinPaths(GetStartupPath(), Module.bx<string>(1625096535u)));
					PurgeDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(2171442548u)));
				}
				else
				{
					PurgeDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(3100421756u)));
				}
			}
			else
			{
				PurgeDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(3100421756u)));
			}
		}
		else
		{
			// When the first folder is absent, nothing is purged or prompted for, and the folder
			// is simply created.
			EnsureDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(3799253789u)));
		}
		// The desktop file is removed only while IsUpdating is true. Which path is checked and
		// deleted depends on OS bitness.
		if (Is64BitOs())
		{
			if (FileExists(JoinPaths(GetSpecialFolderPath(Environment.SpecialFolder.Desktop), Module.ca<string>(2470163652u))) && IsUpdating)
			{
				DeleteFile(JoinPaths(GetSpecialFolderPath(Environment.SpecialFolder.Desktop), Module.bx<string>(1100861645u)));
			}
		}
		else
		{
			if (FileExists(JoinPaths(GetSpecialFolderPath(Environment.SpecialFolder.Desktop), Module.cb<string>(539484204u))) && IsUpdating)
			{
				DeleteFile(JoinPaths(GetSpecialFolderPath(Environment.SpecialFolder.Desktop), Module.bx<string>(1095246149u)));
			}
		}
		// This directory is ensured on every path through the method, whichever branches ran
		// above.
		EnsureDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(2171442548u)));
	}

	/// <summary>
	/// On success it calls RefreshFiles, then shows a completion message. On a worker error it
	/// shows a combined error message. In both cases closeButton4 is enabled with a new caption.
	/// </summary>
	private void OnFinalCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				RefreshFiles();
			}
			catch (Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
			// This message is still shown when RefreshFiles threw, because the catch above does
			// not return.
			ShowMessageBox(Module.ca<string>(2065230307u), Module.cc<string>(553504170u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			SetControlText(closeButton4, Module.bz<string>(822194559u));
			SetControlEnabled(closeButton4, true);
		}
		else
		{
			// The text is Module strings separated by blank lines, made from pairs of GetNewLine
			// calls, with the exception message placed right after a prefix string.
			ShowMessageBox(ConcatStrings(new string[]
			{
				Module.bz<string>(2756111642u),
				GetNewLine(),
				GetNewLine(),
				Module.ca<string>(2239457089u),
				GetNewLine(),
				GetNewLine(),
				Module.cb<string>(3463207052u),
				GetExceptionMessage(GetError(e)),
				GetNewLine(),
				GetNewLine(),
				Module.ca<string>(537209132u)
			}), Module.cc<string>(457911901u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetControlText(closeButton4, Module.cc<string>(2877899625u));
			SetControlEnabled(closeButton4, true);
		}
	}

	/// <summary>
	/// The only work in this step is removing one item under the startup path.
	/// </summary>
	private void PrepareFirstStep(object sender, DoWorkEventArgs e)
	{
		RemoveItem(JoinPaths(GetStartupPath(), Module.bx<string>(2489882919u)));
	}

	/// <summary>
	/// A success continues with RunStepOne. Both a throw from that call and a worker error end in
	/// ResetControlStates, which puts the controls back for another attempt.
	/// </summary>
	private void OnSecondStepCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				RunStepOne();
			}
			catch (Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControlStates();
			}
		}
		else
		{
			ShowMessageBox(ConcatStrings(new string[]
			{
				Module.cc<string>(2023362366u),
				GetNewLine(),
				GetNewLine(),
				Module.bz<string>(1289702593u),
				GetNewLine(),
				Module.cb<string>(3463207052u),
				GetExceptionMessage(GetError(e)),
				GetNewLine(),
				GetNewLine(),
				Module.cb<string>(2495682648u),
				GetNewLine(),
				GetNewLine(),
				Module.bx<string>(810035629u)
			}), Module.bz<string>(3695206019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
		}
	}

	private void RunSecondStep(object sender, DoWorkEventArgs e)
	{
		RemoveItem(JoinPaths(GetStartupPath(), Module.ca<string>(1718762078u)));
	}

	/// <summary>
	/// This matches the second-step handler except for some message strings. Both continue with
	/// RunStepOne on success.
	/// </summary>
	private void OnThirdStepCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				RunStepOne();
			}
			catch (Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControlStates();
			}
		}
		else
		{
			ShowMessageBox(ConcatStrings(new string[]
			{
				Module.cb<string>(1771855568u),
				GetNewLine(),
				GetNewLine(),
				Module.cc<string>(2345005143u),
				GetNewLine(),
				Module.cc<string>(1865884656u),
				GetExceptionMessage(GetError(e)),
				GetNewLine(),
				GetNewLine(),
				Module.cb<string>(2495682648u),
				GetNewLine(),
				GetNewLine(),
				Module.bx<string>(810035629u)
			}), Module.bz<string>(3695206019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
		}
	}

	/// <summary>
	/// It removes an item under configPath, then deletes a file under the startup path only if that
	/// file exists, so a missing file does not raise an error.
	/// </summary>
	private void RunOptionalStep(object sender, DoWorkEventArgs e)
	{
		RemoveItem(JoinPaths(configPath, Module.cb<string>(1500528206u)));
		if (FileExists(JoinPaths(GetStartupPath(), Module.bz<string>(3663917217u))))
		{
			DeleteFile(JoinPaths(GetStartupPath(), Module.bz<string>(3663917217u)));
		}
	}

	/// <summary>
	/// A success continues with RunStepTwo. Any failure resets the controls.
	/// </summary>
	private void OnFourthStepCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				RunStepTwo();
			}
			catch (Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControlStates();
			}
		}
		else
		{
			ShowMessageBox(ConcatStrings(new string[]
			{
				Module.cc<string>(444218741u),
				GetNewLine(),
				GetNewLine(),
				Module.cc<string>(2345005143u),
				GetNewLine(),
				Module.bx<string>(69530985u),
				GetExceptionMessage(GetError(e)),
				GetNewLine(),
				GetNewLine(),
				Module.bx<string>(66723237u),
				GetNewLine(),
				GetNewLine(),
				Module.bz<string>(3616093600u)
			}), Module.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
		}
	}

	/// <summary>
	/// This follows the same pattern as RunOptionalStep: it removes a configPath item, then deletes
	/// a startup-path file if the checked path exists.
	/// </summary>
	private void RunFourthStep(object sender, DoWorkEventArgs e)
	{
		RemoveItem(JoinPaths(configPath, Module.cb<string>(2043182930u)));
		if (FileExists(JoinPaths(GetStartupPath(), Module.ca<string>(533351637u))))
		{
			DeleteFile(JoinPaths(GetStartupPath(), Module.cc<string>(980483651u)));
		}
	}

	/// <summary>
	/// A success continues with RunStepThree. Any failure resets the controls.
	/// </summary>
	private void OnFifthStepCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				RunStepThree();
			}
			catch (Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControlStates();
			}
		}
		else
		{
			ShowMessageBox(ConcatStrings(new string[]
			{
				Module.ca<string>(1667622430u),
				GetNewLine(),
				GetNewLine(),
				Module.cc<string>(2345005143u),
				GetNewLine(),
				Module.ca<string>(617813824u),
				GetExceptionMessage(GetError(e)),
				GetNewLine(),
				GetNewLine(),
				Module.ca<string>(537209132u),
				GetNewLine(),
				GetNewLine(),
				Module.ca<string>(4097222500u)
			}), Module.bx<string>(2590038124u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
		}
	}

	/// <summary>
	/// It removes a configPath item and deletes one file. It starts no process.
	/// </summary>
	private void LaunchDownloadedFile(object sender, DoWorkEventArgs e)
	{
		RemoveItem(JoinPaths(configPath, Module.bx<string>(751072921u)));
		// ExpandEnvironmentVariables replaces %NAME% tokens with their values, so the resulting
		// path depends on the current user's environment.
		string path = ExpandEnvironmentVariables(Module.bz<string>(425090701u));
		if (FileExists(path))
		{
			try
			{
				DeleteFile(path);
			}
			catch (Exception ex)
			{
				// A failed delete is shown and then swallowed. The worker therefore ends without
				// an error, and the completion handler treats the step as a success.
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// A success continues with RunStepFour. Any failure resets the controls.
	/// </summary>
	private void OnSixthStepCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				RunStepFour();
			}
			catch (Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControlStates();
			}
		}
		else
		{
			ShowMessageBox(ConcatStrings(new string[]
			{
				Module.ca<string>(3285445925u),
				GetNewLine(),
				GetNewLine(),
				Module.cb<string>(637404999u),
				GetNewLine(),
				Module.ca<string>(617813824u),
				GetExceptionMessage(GetError(e)),
				GetNewLine(),
				GetNewLine(),
				Module.ca<string>(537209132u),
				GetNewLine(),
				GetNewLine(),
				Module.cb<string>(497246528u)
			}), Module.cb<string>(4173034325u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
		}
	}

	/// <summary>
	/// The body matches LaunchDownloadedFile except for the configPath item key. It deletes the
	/// same environment-expanded file and swallows a failed delete in the same way.
	/// </summary>
	private void RunSixthStep(object sender, DoWorkEventArgs e)
	{
		RemoveItem(JoinPaths(configPath, Module.cb<string>(2550080380u)));
		string path = ExpandEnvironmentVariables(Module.bz<string>(425090701u));
		if (FileExists(path))
		{
			try
			{
				DeleteFile(path);
			}
			catch (Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			}
		}
	}

	/// <summary>
	/// Like the sixth-step handler, a success continues with RunStepFour. Only the error strings
	/// differ.
	/// </summary>
	private void OnSeventhStepCompleted(object sender, RunWorkerCompletedEventArgs e)
	{
		if (GetError(e) == null)
		{
			try
			{
				RunStepFour();
			}
			catch (Exception ex)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControlStates();
			}
		}
		else
		{
			ShowMessageBox(ConcatStrings(new string[]
			{
				Module.cb<string>(266933051u),
				GetNewLine(),
				GetNewLine(),
				Module.bx<string>(1127128258u),
				GetNewLine(),
				Module.cb<string>(3463207052u),
				GetExceptionMessage(GetError(e)),
				GetNewLine(),
				GetNewLine(),
				Module.ca<string>(537209132u),
				GetNewLine(),
				GetNewLine(),
				Module.ca<string>(4097222500u)
			}), Module.cb<string>(4173034325u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
		}
	}

	/// <summary>
	/// The only work in this step is removing one item under configPath.
	/// </summary>
	private void RunSeventhStep(object sender, DoWorkEventArgs e)
	{
		RemoveItem(JoinPaths(configPath, Module.cb<string>(2473309221u)));
	}
}
