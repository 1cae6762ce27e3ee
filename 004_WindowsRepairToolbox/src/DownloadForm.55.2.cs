/*
 * Event handlers for the form that finish a download, start background jobs, guard tab switching,
 * drive monitor timers and persist option toggles. A finished download either hands off to a
 * BackgroundWorker that runs ExtractArchive7 and then OnInstallCompleted3, or shows a message,
 * deletes a file under the startup path and resets the second progress bar and its labels. The
 * checkbox handlers start or stop a timer and, when stopping, blank the widgets that timer feeds.
 * Settings are written through UpdateXmlNode, and the static IsInitialized and IsLoggingEnabled
 * flags are kept in step with what is written. webClient and isBusy are form state shared across
 * these handlers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : System.Windows.Forms.Form
{
	private void HandleWorkCompleted(object sender, AsyncCompletedEventArgs e)
	{
		try
		{
			ResetStopwatch(this.stopwatch);
			// Cleared on every path, including the catch, so a completed, cancelled or failed
			// download leaves no client reference behind.
			this.webClient = null;
			// Only a download that was neither cancelled nor failed goes on to extraction; the
			// worker runs ExtractArchive7 off the UI thread and calls OnInstallCompleted3 when it
			// ends.
			if (!IsDownloadCancelled(e) && e.Error == null)
			{
				System.ComponentModel.BackgroundWorker backgroundWorker = CreateWorker();
				AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(this.ExtractArchive7));
				AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(this.OnInstallCompleted3));
				RunWorkerAsync(backgroundWorker);
			}
			else if (!IsInternetAvailable())
			{
				// Failure with no internet connection uses the stop icon; a cancel or error while
				// still connected takes the last branch, which uses the information icon.
				ShowMessageBox(Module.bn<string>(3068303400u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				// The file is deleted only if it exists, so a failure before anything was written
				// does not throw here.
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3475237111u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3475237111u)));
				}
				SetProgressValue(this.progressBar2, 0);
				SetControlText(this.bytesLabel2, Module.bn<string>(3327349861u));
				SetControlText(this.speedLabel2, Module.bn<string>(992591537u));
				SetControlText(this.percentLabel2, Module.bp<string>(3154865585u));
				SetControlText(this.messageLabel, "");
				// Re-enabling ToolStripAction04 lets the user start another attempt after the
				// widgets are reset.
				SetToolStripItemEnabled(this.ToolStripAction04, true);
			}
			else
			{
				ShowMessageBox(Module.br<string>(2947088310u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
				if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(1807269442u))))
				{
					DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3475237111u)));
				}
				SetProgressValue(this.progressBar2, 0);
				SetControlText(this.bytesLabel2, Module.bn<string>(3327349861u));
				SetControlText(this.speedLabel2, Module.bn<string>(992591537u));
				SetControlText(this.percentLabel2, Module.br<string>(4018017296u));
				SetControlText(this.messageLabel, "");
				SetToolStripItemEnabled(this.ToolStripAction04, true);
			}
		}
		catch (Exception ex)
		{
			// If chaining the worker or resetting the widgets throws, the client is still dropped
			// and the action re-enabled so the form is not left stuck.
			this.webClient = null;
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetToolStripItemEnabled(this.ToolStripAction04, true);
		}
	}

	private void SyncFormatButtons(object sender, EventArgs e)
	{
		// When no single selection font is reported, every format button keeps its previous state.
		if (GetSelectionFont(this.logBox) != null)
		{
			SetToolStripButtonChecked(this.boldButton, IsFontBold(GetSelectionFont(this.logBox)));
			SetToolStripButtonChecked(this.italicButton, IsFontItalic(GetSelectionFont(this.logBox)));
			SetToolStripButtonChecked(this.underlineButton, IsFontUnderline(GetSelectionFont(this.logBox)));
			HorizontalAlignment horizontalAlignment = GetSelectionAlignment(this.logBox);
			// Exactly one of the three alignment buttons ends up checked, matching the selection's
			// alignment.
			switch (horizontalAlignment)
			{
			case HorizontalAlignment.Left:
				SetToolStripButtonChecked(this.alignLeftButton, true);
				SetToolStripButtonChecked(this.alignCenterButton, false);
				SetToolStripButtonChecked(this.alignRightButton, false);
				break;
			case HorizontalAlignment.Center:
				SetToolStripButtonChecked(this.alignLeftButton, false);
				SetToolStripButtonChecked(this.alignCenterButton, true);
				SetToolStripButtonChecked(this.alignRightButton, false);
				break;
			case HorizontalAlignment.Right:
				SetToolStripButtonChecked(this.alignLeftButton, false);
				SetToolStripButtonChecked(this.alignCenterButton, false);
				SetToolStripButtonChecked(this.alignRightButton, true);
				break;
			}
			SetToolStripButtonChecked(this.bulletButton, IsSelectionBullet(this.logBox));
			float fontSize = GetFontSize(GetSelectionFont(this.logBox));
			// The size is matched to a list item by its string form in the current culture, e.g.
			// 12 becomes "12".
			this.fontSizeBox.SelectedItem = fontSize.ToString();
		}
	}

	private void StartBackgroundJob(object sender, EventArgs e)
	{
		try
		{
			SetControlText(this.startButton12, Module.bp<string>(1070166667u));
			// Disabled before the worker starts so a second click cannot launch a second job; the
			// catch restores the text and enabled state if starting fails.
			SetControlEnabled(this.startButton12, false);
			System.ComponentModel.BackgroundWorker backgroundWorker = CreateWorker();
			AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(this.OnCleanupWork));
			AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(this.OnSetupCompleted));
			RunWorkerAsync(backgroundWorker);
		}
		catch (Exception ex)
		{
			// The message is assembled from fixed text pieces with blank lines around the
			// exception message.
			ShowMessageBox(ConcatStrings(new string[]
			{
				Module.bo<string>(732397495u),
				GetNewLine(),
				GetNewLine(),
				Module.br<string>(101441574u),
				GetNewLine(),
				Module.bo<string>(2868312553u),
				GetExceptionMessage(ex),
				GetNewLine(),
				GetNewLine(),
				Module.bp<string>(983663848u)
			}), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			SetControlText(this.startButton12, Module.bn<string>(2946204114u));
			SetControlEnabled(this.startButton12, true);
		}
	}

	private void HandleTabChanging(object sender, TabControlCancelEventArgs e)
	{
		// While either cancel button is enabled a job counts as running, and the tab change is
		// cancelled exactly when isBusy is true.
		if (GetControlEnabled(this.cancelButton6) || GetControlEnabled(this.cancelButton))
		{
			SetCancel(e, this.isBusy);
		}
		else if (GetTabSelectedIndex(this.mainTabs) != 1 && GetTabSelectedIndex(this.mainTabs) != 5 && GetTabSelectedIndex(this.mainTabs) != 6)
		{
			// With no job running, the change is cancelled unless mainTabs reports index 1, 5 or
			// 6; e.g. index 2 blocks the switch, index 5 allows it.
			SetCancel(e, true);
		}
	}

	private void RunStartupCheck(object sender, EventArgs e)
	{
		try
		{
			// Guards run in order: connection, existing client, prerequisites; each shows a
			// message and returns before any form state changes.
			if (!IsInternetAvailable())
			{
				ShowMessageBox(Module.br<string>(1786594517u), Module.bo<string>(1967596178u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return;
			}
			if (HasWebClient())
			{
				ShowMessageBox(Module.bp<string>(472940594u), Module.bp<string>(520947131u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}
			if (!CheckPrerequisites())
			{
				ShowMessageBox(Module.bq<string>(1644530920u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
				return;
			}
			// Log text is cleared before the confirmation, so it is emptied even if the user
			// cancels.
			this.logText = "";
			// Cancel is the default button, so pressing Enter declines the run.
			if (ShowMessageBox(Module.bq<string>(1655874258u), Module.br<string>(3630817623u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
			{
				SetControlEnabled(this.applyButton, true);
				return;
			}
			SetControlEnabled(this.applyButton, false);
			SetToolTipActive(this.toolTip, false);
			SetControlText(this.applyButton, Module.br<string>(2871378014u));
			SetSelectedTab(this.mainTabs, this.firstTab);
			// Pumps events for about one second so the tab switch and new button text repaint
			// before the job starts; elapsed.Seconds is the whole-seconds part, so the loop exits
			// once a full second has passed.
			DateTime start = DateTime.Now;
			DateTime end = DateTime.Now;
			TimeSpan elapsed = end.Subtract(start);
			while (elapsed.Seconds < 1)
			{
				ProcessPendingEvents();
				PauseThread(1);
				end = DateTime.Now;
				elapsed = end.Subtract(start);
			}
			// Set only after the wait; HandleTabChanging reads it to block tab changes while a
			// cancel button is enabled.
			this.isBusy = true;
			this.statusLabel4.Text = Module.bn<string>(1694927791u);
			this.statusLabel4.Refresh();
			// The job itself is started by raising startButton15's Click handler.
			this.startButton15.PerformClick();
		}
		catch (Exception ex)
		{
			// Restores the button, tooltip and isBusy that the steps above may already have
			// changed.
			MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
			this.applyButton.Enabled = true;
			this.toolTip.Active = true;
			this.applyButton.Text = Module.bn<string>(1270977431u);
			this.isBusy = false;
		}
	}

	private void ShowAboutDialog(object sender, EventArgs e)
	{
		CheckListForm form = new CheckListForm();
		SetFormStartPosition(form, FormStartPosition.CenterParent);
		// A form shown modally is not disposed when it closes, hence the explicit Dispose
		// afterwards.
		ShowFormDialog(form);
		form.Dispose();
	}

	private void ToggleStatusTimer(object sender, EventArgs e)
	{
		try
		{
			// Checked starts cpuTimer; unchecked stops it and blanks its gauge and label so no
			// stale reading stays visible.
			if (IsCheckBoxChecked(this.cpuCheckBox))
			{
				StartTimer(this.cpuTimer);
			}
			else
			{
				StopTimer(this.cpuTimer);
				SetProgressValue(this.cpuGauge, 0);
				SetControlText(this.cpuValueLabel, "");
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void ToggleMeterTimer(object sender, EventArgs e)
	{
		try
		{
			if (IsCheckBoxChecked(this.footerCheck))
			{
				StartTimer(this.meterTimer);
			}
			else
			{
				// Unlike the other timer toggles, stopping here also sets footerLabel to fixed
				// text and removes the logo image.
				StopTimer(this.meterTimer);
				SetProgressValue(this.finalMeter, 0);
				SetControlText(this.captionLabel, "");
				SetControlText(this.footerLabel, Module.bq<string>(1576470892u));
				SetPictureBoxImage(this.logoBox, null);
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void ToggleLogging(object sender, EventArgs e)
	{
		try
		{
			// Checked and unchecked write different values; the checked value is the same one
			// ToggleOptionFlag writes when checked.
			if (IsCheckBoxChecked(this.OptionCheck12))
			{
				UpdateXmlNode(Module.bp<string>(2599445414u), Module.br<string>(848684511u));
			}
			else
			{
				UpdateXmlNode(Module.bo<string>(4099370219u), Module.bq<string>(1759139139u));
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void ToggleDetailTimer(object sender, EventArgs e)
	{
		try
		{
			// Same pattern as the CPU toggle, for detailTimer and its gauge and two labels.
			if (IsCheckBoxChecked(this.detailCheck))
			{
				StartTimer(this.detailTimer);
			}
			else
			{
				StopTimer(this.detailTimer);
				SetProgressValue(this.memoryGauge, 0);
				SetControlText(this.detailLabel, "");
				SetControlText(this.fileLabel, "");
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void ToggleSummaryTimer(object sender, EventArgs e)
	{
		try
		{
			// Same pattern as the CPU toggle, for diskTimer and its gauge and label.
			if (IsCheckBoxChecked(this.diskCheckBox))
			{
				StartTimer(this.diskTimer);
			}
			else
			{
				StopTimer(this.diskTimer);
				SetProgressValue(this.diskGauge, 0);
				SetControlText(this.diskValueLabel, "");
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void ToggleAnimation(object sender, EventArgs e)
	{
		try
		{
			// Stopping only clears driveLabel; no gauge is tied to this timer.
			if (IsCheckBoxChecked(this.cacheCheck))
			{
				StartTimer(this.animationTimer);
			}
			else
			{
				StopTimer(this.animationTimer);
				SetControlText(this.driveLabel, "");
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void ToggleModeRadios(object sender, EventArgs e)
	{
		try
		{
			// Checked hides modeLabel and shows both bitness radios, unchecked does the reverse,
			// so the label and radios are never visible together.
			if (IsCheckBoxChecked(this.ComponentCheck02))
			{
				SetControlVisible(this.modeLabel, false);
				SetControlVisible(this.Use32BitRadio, true);
				SetControlVisible(this.Use64BitRadio, true);
			}
			else
			{
				SetControlVisible(this.modeLabel, true);
				SetControlVisible(this.Use32BitRadio, false);
				SetControlVisible(this.Use64BitRadio, false);
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void ToggleOptionFlag(object sender, EventArgs e)
	{
		try
		{
			// isPaused mirrors the checkbox in memory while the matching value is persisted.
			if (IsCheckBoxChecked(this.OptionCheck15))
			{
				this.isPaused = true;
				UpdateXmlNode(Module.bo<string>(1963455161u), Module.br<string>(848684511u));
			}
			else
			{
				this.isPaused = false;
				UpdateXmlNode(Module.bq<string>(2273295123u), Module.bn<string>(1609486475u));
			}
		}
		catch (Exception ex)
		{
			ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
		}
	}

	private void RunInstall(object sender, EventArgs e)
	{
		DownloadForm.IsInitialized = false;
		UpdateXmlNode(Module.bn<string>(738204530u), Module.bp<string>(395453548u));
		// Unchecking OptionCheck16 first makes the test below depend only on OptionCheck17.
		SetCheckBoxChecked(this.OptionCheck16, false);
		DownloadForm.IsLoggingEnabled = true;
		UpdateXmlNode(Module.br<string>(2369667577u), Module.bp<string>(1363035612u));
		// If OptionCheck17 is also unchecked, both flags end false and both settings are written
		// again; otherwise IsLoggingEnabled stays true and IsInitialized false.
		if (!IsCheckBoxChecked(this.OptionCheck17) && !IsCheckBoxChecked(this.OptionCheck16))
		{
			DownloadForm.IsInitialized = false;
			UpdateXmlNode(Module.br<string>(4009815112u), Module.br<string>(1006203439u));
			DownloadForm.IsLoggingEnabled = false;
			UpdateXmlNode(Module.bp<string>(2357549898u), Module.br<string>(1006203439u));
		}
	}

	private void RunUninstall(object sender, EventArgs e)
	{
		DownloadForm.IsLoggingEnabled = false;
		UpdateXmlNode(Module.bq<string>(3993550709u), Module.bo<string>(3919553673u));
		// Unchecking OptionCheck17 first makes the test below depend only on OptionCheck16.
		SetCheckBoxChecked(this.OptionCheck17, false);
		DownloadForm.IsInitialized = true;
		UpdateXmlNode(Module.br<string>(4009815112u), Module.br<string>(848684511u));
		// If OptionCheck16 is also unchecked, both flags end false; otherwise IsInitialized stays
		// true and IsLoggingEnabled false, the mirror of RunInstall.
		if (!IsCheckBoxChecked(this.OptionCheck17) && !IsCheckBoxChecked(this.OptionCheck16))
		{
			DownloadForm.IsInitialized = false;
			UpdateXmlNode(Module.br<string>(4009815112u), Module.bq<string>(1759139139u));
			DownloadForm.IsLoggingEnabled = false;
			UpdateXmlNode(Module.bn<string>(104608717u), Module.bo<string>(3919553673u));
		}
	}
}
