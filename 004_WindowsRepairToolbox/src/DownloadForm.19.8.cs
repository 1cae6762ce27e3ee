using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
	private void OnLaunchProcessClick(object sender, EventArgs e)
	{
		if (IsWindows7() || HasFrameworkRegistryEntry() || HasInstalledComponent() || HasRegistryMarker())
		{
			ProcessStartInfo startInfo = CreateProcessStartInfo();
			SetCreateNoWindow(startInfo, false);
			SetUseShellExecute(startInfo, false);
			SetProcessFileName(startInfo, Module.ResolveText<string>(690147834u));
			SetWindowStyle(startInfo, ProcessWindowStyle.Hidden);
			SetProcessArguments(startInfo, Module.ResolveCaption<string>(140133359u));
			try
			{
				using (Process process = StartProcess(startInfo))
				{
					WaitForProcessExit(process);
				}
			}
			catch (Exception ex)
			{
				ShowMessage(GetExceptionMessage(ex));
			}
		}
		try
		{
			LaunchProcess(Module.ResolveCaption<string>(2851261357u));
			SetCheckBoxChecked(this.OptionCheckUpdates, true);
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnWindowsFolderShortcutClick(object sender, EventArgs e)
	{
		try
		{
			LaunchProcessWithArgs(Module.ResolveCaption<string>(3076719097u), ConcatStrings(GetSpecialFolderPath(Environment.SpecialFolder.Windows), Module.ResolvePath<string>(1415023699u)));
			SetCheckBoxChecked(this.OptionNotify, true);
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnStartMenuShortcutClick(object sender, EventArgs e)
	{
		try
		{
			LaunchProcessWithArgs(Module.ResolveFormat<string>(685933427u), Module.ResolveStatus<string>(2174092933u));
			SetCheckBoxChecked(this.OptionCompact, true);
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnDesktopShortcutClick(object sender, EventArgs e)
	{
		try
		{
			LaunchProcessWithArgs(Module.ResolveFormat<string>(685933427u), Module.ResolveCaption<string>(2848443798u));
			SetCheckBoxChecked(this.OptionMuteAudio, true);
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnAcceptTermsChanged(object sender, EventArgs e)
	{
		try
		{
			SetCheckBoxChecked(this.OptionFlagA, true);
			LaunchProcess(Module.ResolvePath<string>(1902083971u));
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnLogCheckChanged(object sender, EventArgs e)
	{
		try
		{
			ReadPrimaryConfig(Module.ResolveFormat<string>(1328426933u));
			LaunchProcess(this.sourceUrl);
			SetCheckBoxChecked(this.OptionFilterA, true);
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnBackupCheckChanged(object sender, EventArgs e)
	{
		try
		{
			ReadPrimaryConfig(Module.ResolveCaption<string>(2394710759u));
			LaunchProcess(this.sourceUrl);
			SetCheckBoxChecked(this.OptionFilterB, true);
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnAutoRunCheckChanged(object sender, EventArgs e)
	{
		try
		{
			SetCheckBoxChecked(this.OptionFilterC, true);
			LaunchProcess(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(623550757u)));
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnDownloadClick3(object sender, EventArgs e)
	{
		try
		{
			if (IsDownloading())
			{
				ShowMessageWithDefault(Module.ResolveFormat<string>(277041852u), Module.ResolvePath<string>(2715133849u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			SetControlEnabled(this.backButton, false);
			ReadPrimaryConfig(Module.ResolvePath<string>(570295786u));
			if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(2234745980u))))
			{
				CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(418089451u)));
			}
			else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolvePath<string>(722502121u), this.fileName)))
			{
				DialogResult dialogResult = ShowMessageWithDefault(Module.ResolveText<string>(3839182780u), Module.ResolveFormat<string>(3076886233u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
				if (dialogResult == DialogResult.No)
				{
					SetControlEnabled(this.backButton, true);
					LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(507582887u), this.fileName));
					SetCheckBoxChecked(this.OptionConfirmExit, true);
					return;
				}
				if (dialogResult != DialogResult.Yes)
				{
					SetControlEnabled(this.backButton, true);
					return;
				}
				DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2166624947u)), true);
				CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(2166624947u)));
			}
			if (!CanOpenUrl(this.sourceUrl))
			{
				ShowMessageFull(ConcatFourStrings(Module.ResolveFormat<string>(2437177468u), GetNewLine(), GetNewLine(), Module.ResolveCaption<string>(4046330533u)), Module.ResolveStatus<string>(2348980293u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.ResolvePath<string>(1026914791u));
				SetControlEnabled(this.backButton, true);
				return;
			}
			SetControlText(this.backButton, Module.ResolveCaption<string>(4029266119u));
			using (WebClient client = this.webClient = CreateWebClient())
			{
				AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnFileDownloadCompleted2));
				AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged12));
				StartStopwatch(this.stopwatch);
				DownloadFileAsyncToPath(this.webClient, CreateUri(this.sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.ResolveCaption<string>(1636787388u), this.fileName));
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(this.backButton, true);
			SetControlText(this.backButton, Module.ResolveStatus<string>(3275090316u));
		}
	}

	private void OnDownloadProgressChanged12(object sender, DownloadProgressChangedEventArgs e)
	{
		this.speedLabel2.Text = string.Format(Module.ResolvePath<string>(3960477147u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.ResolveStatus<string>(1204244389u)));
		this.progressBar2.Value = e.ProgressPercentage;
		this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveCaption<string>(3623590643u);
		this.sizeLabel2.Text = string.Format(Module.ResolveFormat<string>(3417570415u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ResolveStatus<string>(3311442182u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ResolveStatus<string>(3311442182u)));
	}

	private void OnFileDownloadCompleted2(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.webClient = null;
			ResetStopwatch(this.stopwatch);
			SetProgressValue(this.progressBar2, 0);
			SetControlEnabled(this.backButton, true);
			SetControlText(this.backButton, Module.ResolveStatus<string>(3275090316u));
			if (IsCancelled(e) && !HasInternetConnection())
			{
				ShowMessage(Module.ResolveFormat<string>(1000069815u));
			}
			else if (IsCancelled(e) && HasInternetConnection())
			{
				ShowMessage(Module.ResolveStatus<string>(4048887543u));
			}
			SetControlText(this.sizeLabel2, Module.ResolveCaption<string>(1811476046u));
			SetControlText(this.speedLabel2, Module.ResolveText<string>(2778810096u));
			SetControlText(this.percentLabel2, Module.ResolveStatus<string>(318918225u));
			if (!IsCancelled(e))
			{
				if (e.Error != null)
				{
					throw e.Error;
				}
				SetControlEnabled(this.backButton, true);
				SetControlText(this.backButton, Module.ResolveText<string>(1995498540u));
				LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(507582887u), this.fileName));
				SetCheckBoxChecked(this.OptionConfirmExit, true);
			}
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
			SetControlEnabled(this.backButton, true);
			SetControlText(this.backButton, Module.ResolveText<string>(1995498540u));
		}
	}

	private void OnServiceCheckChanged(object sender, EventArgs e)
	{
		try
		{
			ReadPrimaryConfig(Module.ResolveText<string>(2640785194u));
			LaunchProcess(this.sourceUrl);
			SetCheckBoxChecked(this.OptionAnimate, true);
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnSetupCheckChanged(object sender, EventArgs e)
	{
		try
		{
			ReadPrimaryConfig(Module.ResolveCaption<string>(599501516u));
			LaunchProcess(this.sourceUrl);
			SetCheckBoxChecked(this.OptionDarkTheme, true);
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnSourceCheckChanged(object sender, EventArgs e)
	{
		try
		{
			LaunchProcess(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(2723874987u)));
			SetCheckBoxChecked(this.OptionStartMinimized, true);
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnExamplesCheckChanged(object sender, EventArgs e)
	{
		try
		{
			LaunchProcess(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(3762283196u)));
			SetCheckBoxChecked(this.OptionHideIcon, true);
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnHelpFileCheckChanged(object sender, EventArgs e)
	{
		try
		{
			LaunchProcess(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(45166684u)));
			SetCheckBoxChecked(this.OptionSortItems, true);
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnChangelogCheckChanged(object sender, EventArgs e)
	{
		try
		{
			LaunchProcess(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(980960886u)));
			SetCheckBoxChecked(this.OptionHistory, true);
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnLicenseCheckChanged(object sender, EventArgs e)
	{
		try
		{
			LaunchProcess(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(2582540527u)));
			SetCheckBoxChecked(this.OptionShowTips, true);
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnReadmeCheckChanged(object sender, EventArgs e)
	{
		try
		{
			LaunchProcess(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(3754121945u)));
			SetCheckBoxChecked(this.OptionPreview, true);
		}
		catch (Exception ex)
		{
			ShowMessage(GetExceptionMessage(ex));
		}
	}

	private void OnDownloadFinished5(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			this.ResetStopwatch(this.stopwatch);
			this.webClient = null;
			if (this.IsCancelled(e) && !this.HasInternetConnection())
			{
				this.ShowMessage(Module.ResolvePath<string>(2651502666u));
				this.SetProgressValue(this.progressBar, 0);
				SetControlText(this.sizeLabel, Module.ResolveText<string>(3925255183u));
				SetControlText(this.speedLabel, Module.ResolvePath<string>(3016797870u));
				SetControlText(this.percentLabel, Module.ResolvePath<string>(1004925599u));
				SetControlText(this.statusGroup, Module.ResolvePath<string>(1524763531u));
				this.SetControlEnabled(this.SecondaryButton, true);
			}
			else if (this.IsCancelled(e) && this.HasInternetConnection())
			{
				this.ShowMessage(Module.ResolveCaption<string>(227636748u));
				this.SetProgressValue(this.progressBar, 0);
				SetControlText(this.sizeLabel, Module.ResolveFormat<string>(701045232u));
				SetControlText(this.speedLabel, Module.ResolveCaption<string>(3167040045u));
				SetControlText(this.percentLabel, Module.ResolveFormat<string>(1523748056u));
				SetControlText(this.statusGroup, Module.ResolveStatus<string>(714904805u));
				this.SetControlEnabled(this.SecondaryButton, true);
			}
			if (!this.IsCancelled(e))
			{
				if (this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(GetStartupPath(), Module.ResolveText<string>(3079301476u), this.fileName2))) == this.totalBytes)
				{
					BackgroundWorker backgroundWorker = this.CreateBackgroundWorker();
					this.AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(this.ExtractPackageWork));
					this.AddWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(this.OnCleanupCompleted));
					this.RunWorkerAsyncNow(backgroundWorker);
				}
				else if (this.buttonIndex62 < 2)
				{
					this.buttonIndex62++;
					if (this.DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(2811868551u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.ResolveText<string>(1949663510u)), true);
					}
					SetControlText(this.statusGroup, Module.ResolveCaption<string>(2127042654u));
					this.SetControlEnabled(this.SecondaryButton, true);
					this.PerformButtonClick(this.SecondaryButton);
					this.SetControlEnabled(this.SecondaryButton, false);
				}
				else
				{
					ShowMessageWithDefault(Module.ResolveStatus<string>(1788895631u), Module.ResolveFormat<string>(302345788u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
					this.buttonIndex62 = 0;
					this.SetProgressValue(this.progressBar, 0);
					SetControlText(this.sizeLabel, Module.ResolvePath<string>(3108121671u));
					SetControlText(this.speedLabel, Module.ResolveCaption<string>(3167040045u));
					SetControlText(this.percentLabel, Module.ResolveFormat<string>(1523748056u));
					SetControlText(this.statusGroup, Module.ResolveText<string>(3133796435u));
					this.SetControlEnabled(this.SecondaryButton, true);
				}
			}
		}
		catch (Exception ex)
		{
			this.webClient = null;
			this.ShowMessage(this.GetExceptionMessage(ex));
			this.SetControlEnabled(this.SecondaryButton, true);
		}
	}

	private void OnStartupCheck(object sender, EventArgs e)
	{
		try
		{
			if (this.IsWindowsXp())
			{
				this.LaunchProcess(ConcatStrings(GetStartupPath(), Module.ResolveFormat<string>(3820298458u)));
			}
			else if (this.HasRegistryMarker())
			{
				this.LaunchProcess(Module.ResolveStatus<string>(2241402026u));
			}
			else
			{
				this.LaunchProcess(Module.ResolveStatus<string>(206426642u));
			}
		}
		catch (Exception ex)
		{
			this.ShowMessage(this.GetExceptionMessage(ex));
		}
	}

	private void OnOpenFileClick(object sender, EventArgs e)
	{
		try
		{
			this.ReadPrimaryConfig(Module.ResolveStatus<string>(3146381454u));
			this.LaunchProcess(this.sourceUrl);
		}
		catch (Exception ex)
		{
			this.ShowMessage(this.GetExceptionMessage(ex));
		}
	}

	private void OnRunFileClick(object sender, EventArgs e)
	{
		try
		{
			this.ReadPrimaryConfig(Module.ResolveFormat<string>(962438815u));
			this.LaunchProcess(this.sourceUrl);
		}
		catch (Exception ex)
		{
			this.ShowMessage(this.GetExceptionMessage(ex));
		}
	}

	private void OnOpenFolderClick(object sender, EventArgs e)
	{
		try
		{
			this.ReadPrimaryConfig(Module.ResolvePath<string>(4027475363u));
			this.LaunchProcess(this.sourceUrl);
		}
		catch (Exception ex)
		{
			this.ShowMessage(this.GetExceptionMessage(ex));
		}
	}

	private void OnLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		this.SelectTabByName(this.mainTabs, Module.ResolvePath<string>(97803271u));
	}
}
