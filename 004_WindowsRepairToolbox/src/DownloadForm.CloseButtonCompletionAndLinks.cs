public partial class DownloadForm : System.Windows.Forms.Form
{

	private void OnCloseButtonDownloadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(this.downloadTimer);
			this.webClient = null;
			if (IsCancelled(e) && !IsInternetAvailable())
			{
				ShowMessageBox(Module.bo<string>(1467175315u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(1959082558u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(2741642512u)));
				}
				SetControlText(this.messageLabel, "");
				if (!this.isBusy)
				{
					SetControlEnabled(this.closeButton, true);
				}
			}
			if (IsCancelled(e))
			{
				if (IsInternetAvailable())
				{
					ShowMessageBox(Module.bp<string>(3008729859u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
					if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(2741642512u))))
					{
						DeleteFile(ConcatStrings(GetStartupPath(), Module.bo<string>(18139369u)));
					}
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.statusLabel, Module.br<string>(3798316593u));
					SetControlText(this.speedLabel2, Module.br<string>(2350961781u));
					SetControlText(this.percentLabel2, Module.br<string>(2712800484u));
					SetControlText(this.messageLabel, "");
					if (this.isBusy)
					{
						this.ShowIdleState();
					}
					SetControlEnabled(this.closeButton, true);
				}
				return;
			}
			if (e.Error != null)
			{
				throw e.Error;
			}
			if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bp<string>(2094563513u)))) != this.totalBytes)
			{
				if (this.closeButtonRetries < 2)
				{
					this.closeButtonRetries++;
					if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2284332833u))))
					{
						DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(2764758592u)), true);
					}
					SetControlText(this.messageLabel, Module.bp<string>(189116980u));
					SetControlEnabled(this.closeButton, true);
					ClickButton(this.closeButton);
					if (this.IsDownloading())
					{
						SetControlEnabled(this.closeButton, false);
					}
					return;
				}
				if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(1330581299u))))
				{
					DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1330581299u)), true);
				}
				if (this.isBusy)
				{
					SetControlEnabled(this.closeButton, true);
					SetControlText(this.messageLabel, "");
					this.ShowIdleState();
					SetControlText(this.speedLabel2, Module.bo<string>(2502149522u));
					SetControlText(this.percentLabel2, Module.bp<string>(1649964981u));
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.statusLabel, Module.bo<string>(278914302u));
					this.logText = ConcatThreeStrings(this.logText, Module.bq<string>(3721407162u), GetNewLine());
					ClickButton(this.NotifyCloseButton);
				}
				else
				{
					ShowMessageBox(Module.bn<string>(995374915u), Module.bq<string>(2494976450u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
					this.closeButtonRetries = 0;
					SetProgressValue(this.progressBar2, 0);
					SetControlText(this.statusLabel, Module.br<string>(3798316593u));
					SetControlText(this.speedLabel2, Module.bn<string>(67114927u));
					SetControlText(this.percentLabel2, Module.bq<string>(2505309687u));
					SetControlText(this.messageLabel, "");
					SetControlEnabled(this.closeButton, true);
				}
				return;
			}
			this.closeButtonRetries = 0;
			if (!this.isBusy)
			{
				SetControlText(this.statusLabel2, Module.bn<string>(2189860529u));
			}
			System.ComponentModel.BackgroundWorker worker = CreateBackgroundWorker();
			AddDoWorkHandler(worker, HandlerCache.CachedUnpackCloseButtonArchive ?? (HandlerCache.CachedUnpackCloseButtonArchive = new System.ComponentModel.DoWorkEventHandler(HandlerCache.Instance.UnpackCloseButtonArchive)));
			AddRunWorkerCompletedHandler(worker, new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnCloseButtonUnpacked));
			RunWorkerAsync(worker);
		}
		catch (System.Exception ex)
		{
			this.webClient = null;
			if (!this.isBusy)
			{
				ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				this.closeButtonRetries = 0;
				SetProgressValue(this.progressBar2, 0);
				SetControlText(this.statusLabel, Module.bo<string>(278914302u));
				SetControlText(this.speedLabel2, Module.br<string>(2350961781u));
				SetControlText(this.percentLabel2, Module.bq<string>(2505309687u));
				SetControlText(this.messageLabel, "");
				SetControlEnabled(this.closeButton, true);
			}
			else
			{
				SetControlEnabled(this.closeButton, true);
				this.logText = ConcatThreeStrings(this.logText, Module.bo<string>(2418425534u), GetNewLine());
				ClickButton(this.NotifyCloseButton);
			}
		}
	}

	private void OnOpenFolderClicked(object sender, System.EventArgs e)
	{
		try
		{
			this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(2265361693u)), Module.bn<string>(4180780344u));
		}
		catch (System.Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
		}
	}

	private void OnOpenLogClicked(object sender, System.EventArgs e)
	{
		try
		{
			this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(2469301412u)), Module.bp<string>(1329209196u));
		}
		catch (System.Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
		}
	}

	private void OnOpenHelpClicked(object sender, System.EventArgs e)
	{
		try
		{
			StartProcessFromPath(Module.bq<string>(2983105795u));
		}
		catch (System.Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
		}
	}

	private void OnOpenSupportClicked(object sender, System.EventArgs e)
	{
		try
		{
			StartProcessFromPath(Module.bn<string>(2392581626u));
		}
		catch (System.Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
		}
	}

	private void OnCheckUpdateClicked(object sender, System.EventArgs e)
	{
		try
		{
			if (HasVmRegistryEntries())
			{
				StartProcessFromPath(Module.bq<string>(2811049852u));
			}
			else
			{
				StartProcessFromPath(Module.bo<string>(2190278987u));
			}
		}
		catch (System.Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
		}
	}

	private void OnVerifyPrerequisitesClicked(object sender, System.EventArgs e)
	{
		try
		{
			if (IsWindowsXpOr2003())
			{
				ShowMessageBox(Module.bo<string>(1710221754u), Module.bn<string>(3052162436u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			}
			else
			{
				StartProcessWithArgs(Module.bq<string>(380443492u), Module.bp<string>(4062617471u));
			}
		}
		catch (System.Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
		}
	}
}
