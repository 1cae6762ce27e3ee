using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	/// <summary>
	/// Reacts when the restart option is ticked while the program's startup path contains a certain
	/// text. It warns the user and unticks the option again, so a run can never start with both
	/// true.
	/// </summary>
	private void OnRunClick2(object sender, EventArgs e)
	{
		if (IsChecked(RestartCheckBox) && ContainsText(GetStartupPath(), Module.cc<string>(3122226362U)))
		{
			ShowMessageBox(ConcatStrings(new string[]
			{
				Module.cc<string>(2305767552U),
				GetNewLine(),
				GetNewLine(),
				Module.bz<string>(687779483U),
				ObjectToText(GetStartupPath()),
				GetNewLine(),
				GetNewLine(),
				Module.cc<string>(726623927U)
			}), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			SetChecked(RestartCheckBox, false);
		}
	}

	/// <summary>
	/// Entry point of a run. It goes through several guards, then locks the window and starts a
	/// chain: DeleteTempFiles, KillProcesses, CancelDownload, StartBackgroundJobs, then RunStepOne
	/// onward. Each step either calls the next one or shows an error and calls ResetControlStates,
	/// which ends the chain.
	/// </summary>
	private void ResetControls(object sender, EventArgs e)
	{
		if (!IsInternetAvailable())
		{
			ShowMessageBox(JoinFourStrings(Module.cb<string>(1316608417U), GetNewLine(), GetNewLine(), Module.bz<string>(526153914U)), Module.bx<string>(1969452658U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			return;
		}
		// Refuses to start a second run while HasWebClient reports true.
		if (HasWebClient())
		{
			ShowMessageBox(Module.bx<string>(2856774184U), Module.cc<string>(84074619U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			return;
		}
		SetControlText(statusGroup, Module.cb<string>(3215899951U));
		// At least one of these nine options must be ticked. Otherwise there would be nothing to
		// do, and the status text is set back.
		if (!IsChecked(FormatCheckBox4) && !IsChecked(FormatCheckBox2) && !IsChecked(CreateShortcutCheckBox) && !IsChecked(AutoStartCheckBox) && !IsChecked(DeleteAfterCheckBox) && !IsChecked(ApplyCheckBox) && !IsChecked(DownloadCheckBox) && !IsChecked(CleanupCheckBox) && !IsChecked(RestartCheckBox))
		{
			ShowMessageBox(JoinFourStrings(Module.cc<string>(3021472727U), GetNewLine(), GetNewLine(), Module.cb<string>(2401917865U)), Module.cb<string>(661425260U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			SetControlText(statusGroup, Module.bx<string>(1352744979U));
			return;
		}
		string prompt = ConcatStrings(new string[]
		{
			Module.ca<string>(2724567879U),
			GetNewLine(),
			GetNewLine(),
			Module.bz<string>(1777272126U),
			GetNewLine(),
			GetNewLine(),
			Module.cb<string>(1480663957U),
			GetNewLine(),
			GetNewLine(),
			Module.cb<string>(436368394U)
		});
		// Cancel leaves every control enabled, because nothing has been locked yet.
		if (ShowMessageBox(prompt, Module.bz<string>(2870843078U), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Cancel)
		{
			SetControlText(statusGroup, Module.cc<string>(3738441494U));
			return;
		}
		IsDirty = false;
		IsBusy = false;
		// Controls are locked before any folder, process or download work begins. From here on,
		// only ResetControlStates unlocks them on failure.
		SetControlEnabled(ViewActionButton2, false);
		SetControlEnabled(MirrorBRadio, false);
		SetControlEnabled(MirrorARadio, false);
		SetControlEnabled(FormatCheckBox4, false);
		SetControlEnabled(ViewRadioButton6, false);
		SetControlEnabled(ViewRadioButton5, false);
		SetControlEnabled(ExtraActionButton1, false);
		SetControlEnabled(PrintOptionButton2, false);
		SetControlEnabled(CreateShortcutCheckBox, false);
		SetControlEnabled(DeleteAfterCheckBox, false);
		SetControlEnabled(CleanupCheckBox, false);
		SetControlEnabled(DownloadCheckBox, false);
		SetControlEnabled(cancelButton3, false);
		SetControlEnabled(cancelButton14, false);
		SetControlEnabled(cancelButton6, false);
		SetControlEnabled(FormatCheckBox2, false);
		SetControlEnabled(AutoStartCheckBox, false);
		SetControlEnabled(LegacyRadio, false);
		SetControlEnabled(closeButton5, false);
		SetControlEnabled(startButton4, false);
		SetControlEnabled(downloadButton, false);
		SetControlEnabled(LinkActionButton8, false);
		SetControlEnabled(ProgressActionButton2, false);
		SetControlEnabled(ProgressActionButton1, false);
		SetControlEnabled(NightlyRadio, false);
		SetControlEnabled(BetaRadio, false);
		SetControlEnabled(StableRadio, false);
		SetControlEnabled(RestartCheckBox, false);
		SetControlEnabled(UpdateActionButton1, false);
		SetControlEnabled(LinkActionButton15, false);
		SetControlEnabled(LinkActionButton14, false);
		SetControlEnabled(LinkActionButton9, false);
		SetControlEnabled(closeButton4, false);
		SetControlEnabled(AboutActionButton, false);
		SetControlEnabled(NetworkActionButton1, false);
		SetControlEnabled(PrintOptionButton1, false);
		SetControlEnabled(startButton2, false);
		SetControlEnabled(PrintOptionButton3, false);
		SetControlEnabled(ImageActionButton3, false);
		SetControlEnabled(retryButton, false);
		SetControlEnabled(NetworkActionButton7, false);
		SetControlEnabled(ProgressActionButton4, false);
		SetControlEnabled(ProgressActionButton3, false);
		SetControlEnabled(ApplyCheckBox, false);
		// Continues the chain. None of the later steps return to this method.
		DeleteTempFiles();
	}

	private void DeleteTempFiles()
	{
		try
		{
			// The folder is removed recursively and then created again, so each run starts from a
			// known state.
			if (DirectoryExists(JoinPaths(GetStartupPath(), Module.bz<string>(1670319449U))))
			{
				DeleteDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(1670319449U)), true);
			}
			EnsureDirectory(JoinPaths(GetStartupPath(), Module.cb<string>(3035158767U)));
		}
		catch (Exception ex)
		{
			// Any failure in the folder work stops the chain before any process is touched.
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
			return;
		}
		try
		{
			if (FileExists(JoinPaths(GetStartupPath(), Module.cc<string>(2170779743U))))
			{
				DeleteFile(JoinPaths(GetStartupPath(), Module.ca<string>(3357946105U)));
			}
		}
		catch (Exception ex2)
		{
			ShowMessageBox(GetExceptionMessage(ex2), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
			return;
		}
		KillProcesses();
	}

	private void KillProcesses()
	{
		try
		{
			Process[] processes = GetProcessesNamed(Module.ca<string>(3759097405U));
			for (int i = 0; i < processes.Length; i++)
			{
				KillProcess(processes[i]);
			}
			// The second process name depends on whether the system is 64-bit. Only one of the two
			// builds is looked for.
			if (Is64BitOs())
			{
				processes = GetProcessesNamed(Module.bx<string>(326956657U));
			}
			else
			{
				processes = GetProcessesNamed(Module.cc<string>(2061756713U));
			}
			for (int j = 0; j < processes.Length; j++)
			{
				KillProcess(processes[j]);
			}
		}
		catch (Exception ex)
		{
			ShowMessageText(ConcatStrings(new string[]
			{
				Module.ca<string>(694171499U),
				GetNewLine(),
				GetNewLine(),
				Module.bz<string>(778371111U),
				GetNewLine(),
				GetNewLine(),
				Module.ca<string>(617813824U),
				GetExceptionMessage(ex)
			}));
			ResetControlStates();
			return;
		}
		CancelDownload();
	}

	private void CancelDownload()
	{
		try
		{
			if (webClient != null)
			{
				CancelDownload(webClient);
				// Set to null after cancelling, so a repeated pass through this step skips the
				// cancel.
				webClient = null;
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
			return;
		}
		StartBackgroundJobs();
	}

	private void StartBackgroundJobs()
	{
		// The 64-bit and 32-bit branches differ only in the config key, message texts and the
		// worker handlers they attach.
		if (Is64BitOs())
		{
			// DownloadFile reads sourceUrl, so LoadConfig must run first in every step.
			LoadConfig(Module.bz<string>(2968457747U));
			if (!DownloadFile(sourceUrl))
			{
				ShowMessageBox(Module.cc<string>(855660625U), Module.bz<string>(1817647030U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControlStates();
				return;
			}
			BackgroundWorker backgroundWorker = CreateWorker();
			AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(PrepareFirstStep));
			AddCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnSecondStepCompleted));
			// The method returns once the worker has started. Continuing the chain is left to the
			// completed handler, so the UI thread is not blocked.
			StartWorker(backgroundWorker);
			return;
		}
		LoadConfig(Module.cc<string>(1051216784U));
		if (!DownloadFile(sourceUrl))
		{
			ShowMessageBox(Module.ca<string>(1258404343U), Module.cc<string>(234757974U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
			return;
		}
		BackgroundWorker backgroundWorker2 = CreateWorker();
		AddDoWorkHandler(backgroundWorker2, new DoWorkEventHandler(RunSecondStep));
		AddCompletedHandler(backgroundWorker2, new RunWorkerCompletedEventHandler(OnThirdStepCompleted));
		StartWorker(backgroundWorker2);
	}

	/// <summary>
	/// Every RunStep method follows the same pattern. If its option is ticked, it downloads and
	/// hands over to a worker. If not, it passes straight on to the next step.
	/// </summary>
	private void RunStepOne()
	{
		if (IsChecked(RestartCheckBox))
		{
			LoadConfig(Module.cc<string>(993071168U));
			if (DownloadFile(sourceUrl))
			{
				BackgroundWorker backgroundWorker = CreateWorker();
				AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(RunOptionalStep));
				AddCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnFourthStepCompleted));
				StartWorker(backgroundWorker);
				return;
			}
			ShowMessageBox(Module.bx<string>(3941452056U), Module.cb<string>(11498714U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
			return;
		}
		RunStepTwo();
	}

	private void RunStepTwo()
	{
		if (IsChecked(FormatCheckBox4))
		{
			LoadConfig(Module.ca<string>(4139591767U));
			if (!DownloadFile(sourceUrl))
			{
				ShowMessageBox(Module.cb<string>(2058036952U), Module.bz<string>(1817647030U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControlStates();
				return;
			}
			BackgroundWorker backgroundWorker = CreateWorker();
			AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(RunFourthStep));
			AddCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnFifthStepCompleted));
			StartWorker(backgroundWorker);
			return;
		}
		RunStepThree();
	}

	private void RunStepThree()
	{
		if (IsChecked(FormatCheckBox2))
		{
			// This is the only optional step that chooses between a 64-bit and a 32-bit download.
			if (Is64BitOs())
			{
				LoadConfig(Module.bz<string>(2766331321U));
				if (DownloadFile(sourceUrl))
				{
					BackgroundWorker backgroundWorker = CreateWorker();
					AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(LaunchDownloadedFile));
					AddCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnSixthStepCompleted));
					StartWorker(backgroundWorker);
					return;
				}
				ShowMessageBox(Module.bx<string>(3716832216U), Module.bx<string>(2852969555U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControlStates();
				return;
			}
			LoadConfig(Module.bx<string>(523462438U));
			if (DownloadFile(sourceUrl))
			{
				BackgroundWorker backgroundWorker2 = CreateWorker();
				AddDoWorkHandler(backgroundWorker2, new DoWorkEventHandler(RunSixthStep));
				AddCompletedHandler(backgroundWorker2, new RunWorkerCompletedEventHandler(OnSeventhStepCompleted));
				StartWorker(backgroundWorker2);
				return;
			}
			ShowMessageBox(Module.cc<string>(2735485665U), Module.bz<string>(1817647030U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
			return;
		}
		RunStepFour();
	}

	private void RunStepFour()
	{
		// When this option is unticked, the chain jumps to RunStepSix and skips RunStepFive.
		if (IsChecked(AutoStartCheckBox))
		{
			LoadConfig(Module.bx<string>(3666292752U));
			if (!DownloadFile(sourceUrl))
			{
				ShowMessageBox(Module.ca<string>(3217745456U), Module.bx<string>(2852969555U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControlStates();
				return;
			}
			BackgroundWorker backgroundWorker = CreateWorker();
			AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(RunSeventhStep));
			AddCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnStepOneCompleted));
			StartWorker(backgroundWorker);
			return;
		}
		RunStepSix();
	}

	/// <summary>
	/// This step has no option check and starts no worker. It downloads and then goes on directly
	/// to RunStepSix.
	/// </summary>
	private void RunStepFive()
	{
		LoadConfig(Module.cb<string>(1800524609U));
		if (!DownloadFile(sourceUrl))
		{
			ShowMessageBox(Module.bz<string>(3973500132U), Module.cc<string>(234757974U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
			return;
		}
		RunStepSix();
	}

	private void RunStepSix()
	{
		if (IsChecked(CreateShortcutCheckBox))
		{
			LoadConfig(Module.bx<string>(1328362391U));
			if (DownloadFile(sourceUrl))
			{
				BackgroundWorker backgroundWorker = CreateWorker();
				AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(StepOneWork));
				AddCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnStepTwoCompleted));
				StartWorker(backgroundWorker);
				return;
			}
			ShowMessageBox(Module.cc<string>(1083028224U), Module.cb<string>(11498714U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			ResetControlStates();
			return;
		}
		RunStepSeven();
	}

	private void RunStepSeven()
	{
		if (IsChecked(DeleteAfterCheckBox))
		{
			LoadConfig(Module.ca<string>(4225926114U));
			if (!DownloadFile(sourceUrl))
			{
				ShowMessageBox(Module.cc<string>(2982393085U), Module.bx<string>(2852969555U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				ResetControlStates();
				return;
			}
			BackgroundWorker backgroundWorker = CreateWorker();
			AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(StepTwoWork));
			AddCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(OnStepThreeCompleted));
			StartWorker(backgroundWorker);
			return;
		}
		// This is the end of the optional steps. StartUpdate runs only after every ticked step
		// before it has started its worker, or when none of those options were ticked.
		StartUpdate();
	}
}
