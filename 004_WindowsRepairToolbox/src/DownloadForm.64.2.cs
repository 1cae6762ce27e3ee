using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs when the download finishes or is cancelled. The client reference is dropped first, so
    /// every path, including the catch, leaves no live download behind.
    /// </summary>
    private void OnDownloadCompleted62(object obj, AsyncCompletedEventArgs asyncCompletedEventArgs)
    {
        try
        {
            this.stopwatch.Stop();
            this.webClient = null;
            // A completed download is unpacked on a worker thread so the form stays responsive.
            // OnInstallCompleted5 runs after ExtractArchive3 returns.
            if (!asyncCompletedEventArgs.Cancelled && asyncCompletedEventArgs.Error == null)
            {
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                // Handlers are attached before RunWorkerAsync so the completion event cannot be
                // missed.
                backgroundWorker.DoWork += new DoWorkEventHandler(this.ExtractArchive3);
                backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnInstallCompleted5);
                backgroundWorker.RunWorkerAsync();
            }
            else if (!this.HasInternetConnection())
            {
                MessageBox.Show(Module.bq<string>(146335300), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                // The file is deleted only if it exists, so a cancel that happens before anything
                // is written skips the delete.
                if (File.Exists(Path.Combine(Application.StartupPath, Module.bp<string>(1753097223))))
                {
                    File.Delete(Path.Combine(Application.StartupPath, Module.bo<string>(190554938)));
                }
                this.progressBar2.Value = 0;
                this.bytesLabel.Text = Module.bn<string>(106565336);
                this.speedLabel3.Text = Module.br<string>(3851750488);
                this.percentLabel2.Text = Module.bp<string>(1589297073);
                this.messageLabel.Text = "";
                this.ToolbarButtonFour.Enabled = true;
            }
            else if (this.HasInternetConnection())
            {
                MessageBox.Show(Module.bo<string>(338378706), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Path.Combine(Application.StartupPath, Module.bo<string>(190554938))))
                {
                    File.Delete(Path.Combine(Application.StartupPath, Module.br<string>(4065126989)));
                }
                this.progressBar2.Value = 0;
                this.bytesLabel.Text = Module.bn<string>(106565336);
                this.speedLabel3.Text = Module.bo<string>(971633029);
                this.percentLabel2.Text = Module.br<string>(3761873083);
                this.messageLabel.Text = "";
                this.ToolbarButtonFour.Enabled = true;
            }
        }
        catch (Exception exception)
        {
            // ToolbarButtonFour is re-enabled on failure too, so the user is not locked out of
            // retrying.
            this.webClient = null;
            MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.ToolbarButtonFour.Enabled = true;
        }
    }

    /// <summary>
    /// Keeps the formatting toolbar in step with the log box selection. SelectionFont is null when
    /// the selection mixes fonts; in that case every button keeps its previous state.
    /// </summary>
    private void OnSelectionChanged2(object obj, EventArgs eventArgs)
    {
        if (this.logBox.SelectionFont != null)
        {
            this.boldButton.Checked = this.logBox.SelectionFont.Bold;
            this.firstPageToolButton.Checked = this.logBox.SelectionFont.Italic;
            this.lastPageToolButton.Checked = this.logBox.SelectionFont.Underline;
            // Each case checks exactly one of the three alignment buttons and clears the other
            // two.
            switch (this.logBox.SelectionAlignment)
            {
                case HorizontalAlignment.Left:
                    {
                        this.alignCenterButton.Checked = true;
                        this.alignLeftButton.Checked = false;
                        this.alignCenterButton2.Checked = false;
                        break;
                    }
                case HorizontalAlignment.Right:
                    {
                        this.alignCenterButton.Checked = false;
                        this.alignLeftButton.Checked = false;
                        this.alignCenterButton2.Checked = true;
                        break;
                    }
                case HorizontalAlignment.Center:
                    {
                        this.alignCenterButton.Checked = false;
                        this.alignLeftButton.Checked = true;
                        this.alignCenterButton2.Checked = false;
                        break;
                    }
            }
            this.bulletButton.Checked = this.logBox.SelectionBullet;
            // The combo box item is matched by the size's string form, so the items must be stored
            // as strings in that format.
            this.fontSizeBox.SelectedItem = this.logBox.SelectionFont.Size.ToString();
        }
    }

    /// <summary>
    /// The run button is disabled before the worker starts so a second click cannot launch a
    /// parallel clean. Only the catch restores it here; on success it stays disabled.
    /// </summary>
    private void OnRunClick(object obj, EventArgs eventArgs)
    {
        Exception exception;
        try
        {
            this.actionButton8.Text = Module.bp<string>(3136512158);
            this.actionButton8.Enabled = false;
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += new DoWorkEventHandler(this.CleanOldFiles);
            backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.OnPrepareCompleted);
            backgroundWorker.RunWorkerAsync();
        }
        catch (Exception exception1)
        {
            exception = exception1;
            // This dialog is built from fixed text plus the exception message, separated by blank
            // lines.
            MessageBox.Show(string.Concat(new string[] { Module.bo<string>(4076196909), Environment.NewLine, Environment.NewLine, Module.bn<string>(3871054655), Environment.NewLine, Module.bq<string>(411276669), exception.Message, Environment.NewLine, Environment.NewLine, Module.bp<string>(397996060) }), Module.br<string>(2268349961), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.actionButton8.Enabled = true;
            this.actionButton8.Text = Module.bn<string>(2270100321);
        }
    }

    /// <summary>
    /// While start or cancel is enabled, tab changes are blocked only when isBusy is set. Otherwise
    /// the change is allowed only while mainTabs.SelectedIndex, as read during Selecting, is 1, 5
    /// or 6.
    /// </summary>
    private void OnTabSelecting(object obj, TabControlCancelEventArgs tabControlCancelEventArgs)
    {
        if (this.startButton4.Enabled || this.cancelButton6.Enabled)
        {
            tabControlCancelEventArgs.Cancel = this.isBusy;
        }
        else if (this.mainTabs.SelectedIndex != 1 && this.mainTabs.SelectedIndex != 5 && this.mainTabs.SelectedIndex != 6)
        {
            tabControlCancelEventArgs.Cancel = true;
        }
    }

    /// <summary>
    /// Checks run in a fixed order: connectivity, an active download, then configuration. Each
    /// failure shows its own message and stops before anything is changed.
    /// </summary>
    private void OnCheckTick(object obj, EventArgs eventArgs)
    {
        DateTime now;
        TimeSpan timeSpan = new TimeSpan();
        try
        {
            if (!this.HasInternetConnection())
            {
                MessageBox.Show(Module.bn<string>(1963806664), Module.bq<string>(865340960), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }
            if (this.IsDownloading())
            {
                MessageBox.Show(Module.bq<string>(656952283), Module.bp<string>(1259839719), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            if (!this.CheckConfiguration())
            {
                MessageBox.Show(Module.bn<string>(425482281), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }
            // The log is cleared before the prompt, so it is empty even when the user cancels.
            this.logText = "";
            // The prompt defaults to the second button (Cancel), so pressing Enter does not start
            // the install.
            if (MessageBox.Show(Module.bq<string>(2019145156), Module.bq<string>(345414693), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
            {
                this.actionButton.Enabled = true;
                return;
            }
            this.actionButton.Enabled = false;
            this.toolTip.Active = false;
            this.actionButton.Text = Module.br<string>(2178472556);
            // Switches to the default tab before isBusy is set. While isBusy is still false,
            // OnTabSelecting does not block this switch.
            this.mainTabs.SelectedTab = this.defaultTab;
            now = DateTime.Now;
            timeSpan = DateTime.Now.Subtract(now);
            // Pumps messages for about one second so the tab switch and button text paint before
            // the install begins. Seconds is the whole-second part of the elapsed time, so the
            // loop exits once 1 s has passed.
            while (timeSpan.Seconds < 1)
            {
                Application.DoEvents();
                Thread.Sleep(1);
                timeSpan = DateTime.Now.Subtract(now);
            }
            // From here on, tab changes are blocked while start or cancel is enabled.
            this.isBusy = true;
            this.statusLabel2.Text = Module.bq<string>(3828183887);
            this.statusLabel2.Refresh();
            // The install is started by simulating a click, so it runs through installButton2's
            // own handler.
            this.installButton2.PerformClick();
        }
        catch (Exception exception)
        {
            Exception exception1 = exception;
            MessageBox.Show(exception1.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            // Restores the button, tooltip and busy flag that were changed before the failure.
            this.actionButton.Enabled = true;
            this.toolTip.Active = true;
            this.actionButton.Text = Module.bn<string>(3660910209);
            this.isBusy = false;
        }
    }

    /// <summary>
    /// The options form is shown modeless and is not disposed here.
    /// </summary>
    private void OnOpenSettings(object obj, EventArgs eventArgs)
    {
        OptionsForm optionsForm = new OptionsForm();
        optionsForm.StartPosition = FormStartPosition.CenterParent;
        optionsForm.Show();
    }

    /// <summary>
    /// Each monitor checkbox starts its timer when checked. When unchecked, it stops the timer
    /// first and then clears the display, so the cleared values are not overwritten by a later
    /// tick.
    /// </summary>
    private void OnLoadCheckChanged(object obj, EventArgs eventArgs)
    {
        Exception exception;
        try
        {
            if (this.cpuCheckBox.Checked)
            {
                this.cpuTimer.Start();
            }
            else
            {
                this.cpuTimer.Stop();
                this.cpuGraph.Value = 0;
                this.buildLabel.Text = string.Empty;
            }
        }
        catch (Exception exception1)
        {
            exception = exception1;
            MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnCacheCheckChanged(object obj, EventArgs eventArgs)
    {
        Exception exception;
        try
        {
            if (this.cacheCheckBox.Checked)
            {
                this.alertTimer.Start();
            }
            else
            {
                this.alertTimer.Stop();
                this.maxCounter.Value = 0;
                this.logoPictureBox.Image = null;
                this.creditsLabel.Text = string.Empty;
                this.hueLabel.Text = Module.bq<string>(857823834);
            }
        }
        catch (Exception exception1)
        {
            exception = exception1;
            MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// The export setting is written to the XML settings on every change, using a different node
    /// and value pair for each state.
    /// </summary>
    private void OnExportCheckChanged(object obj, EventArgs eventArgs)
    {
        Exception exception;
        try
        {
            if (!this.exportCheck.Checked)
            {
                this.UpdateXmlNodes(Module.bp<string>(1113677381), Module.bo<string>(1650825007));
            }
            else
            {
                this.UpdateXmlNodes(Module.bn<string>(2559145345), Module.bp<string>(2482006903));
            }
        }
        catch (Exception exception1)
        {
            exception = exception1;
            MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnSortCheckChanged(object obj, EventArgs eventArgs)
    {
        Exception exception;
        try
        {
            if (this.memoryCheckBox.Checked)
            {
                this.graphTimer.Start();
            }
            else
            {
                this.graphTimer.Stop();
                this.diskGraph.Value = 0;
                this.memoryLabel.Text = string.Empty;
                this.speedLabel2.Text = string.Empty;
            }
        }
        catch (Exception exception1)
        {
            exception = exception1;
            MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnLogCheckChanged(object obj, EventArgs eventArgs)
    {
        Exception exception;
        try
        {
            if (this.csvFormatCheck.Checked)
            {
                this.logTimer.Start();
            }
            else
            {
                this.logTimer.Stop();
                this.endCounter.Value = 0;
                this.hintLabel.Text = string.Empty;
            }
        }
        catch (Exception exception1)
        {
            exception = exception1;
            MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnHideCheckChanged(object obj, EventArgs eventArgs)
    {
        Exception exception;
        try
        {
            if (this.diskCheckBox.Checked)
            {
                this.diskTimer.Start();
            }
            else
            {
                this.diskTimer.Stop();
                this.batteryLabel.Text = string.Empty;
            }
        }
        catch (Exception exception1)
        {
            exception = exception1;
            MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// When DeleteFilesCheckBox is checked, the dependent label and both radio buttons are
    /// disabled. Unchecking it re-enables them.
    /// </summary>
    private void OnNoteCheckChanged(object obj, EventArgs eventArgs)
    {
        Exception exception;
        try
        {
            if (!this.DeleteFilesCheckBox.Checked)
            {
                this.networkSentLabel.Enabled = true;
                this.SecondaryOptionRadio.Enabled = true;
                this.PrimaryOptionRadio.Enabled = true;
            }
            else
            {
                this.networkSentLabel.Enabled = false;
                this.SecondaryOptionRadio.Enabled = false;
                this.PrimaryOptionRadio.Enabled = false;
            }
        }
        catch (Exception exception1)
        {
            exception = exception1;
            MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// isPaused always mirrors the checkbox, and the same node is written with one of two values.
    /// </summary>
    private void OnModeCheckChanged(object obj, EventArgs eventArgs)
    {
        Exception exception;
        try
        {
            if (!this.batteryChargingCheck.Checked)
            {
                this.isPaused = false;
                this.UpdateXmlNodes(Module.bo<string>(3222305002), Module.bp<string>(568991244));
            }
            else
            {
                this.isPaused = true;
                this.UpdateXmlNodes(Module.bo<string>(3222305002), Module.bp<string>(2482006903));
            }
        }
        catch (Exception exception1)
        {
            exception = exception1;
            MessageBox.Show(exception.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// This handler and OnShortcutCheckChanged treat the two battery checks as an exclusive pair.
    /// Each clears the other's Checked, which can raise the other's change event in turn.
    /// </summary>
    private void OnStartupCheckChanged(object obj, EventArgs eventArgs)
    {
        DownloadForm.IsDebugMode = false;
        this.UpdateXmlNodes(Module.bo<string>(3878185355), Module.bp<string>(568991244));
        this.batteryAlertCheck.Checked = false;
        DownloadForm.IsBusy = true;
        this.UpdateXmlNodes(Module.bn<string>(965047109), Module.br<string>(2321103741));
        // If both checks end up cleared, both static flags are reset to false and the matching
        // nodes are rewritten.
        if (!this.batteryLowPowerCheck.Checked && !this.batteryAlertCheck.Checked)
        {
            DownloadForm.IsDebugMode = false;
            this.UpdateXmlNodes(Module.br<string>(3849019626), Module.br<string>(2895146470));
            DownloadForm.IsBusy = false;
            this.UpdateXmlNodes(Module.bq<string>(1166623386), Module.bp<string>(568991244));
        }
    }

    private void OnShortcutCheckChanged(object obj, EventArgs eventArgs)
    {
        DownloadForm.IsBusy = false;
        this.UpdateXmlNodes(Module.bp<string>(4150134273), Module.bp<string>(568991244));
        this.batteryLowPowerCheck.Checked = false;
        DownloadForm.IsDebugMode = true;
        this.UpdateXmlNodes(Module.bp<string>(849016088), Module.bn<string>(958191011));
        // Because batteryLowPowerCheck was just cleared, this branch runs whenever
        // batteryAlertCheck is unchecked.
        if (!this.batteryLowPowerCheck.Checked && !this.batteryAlertCheck.Checked)
        {
            DownloadForm.IsDebugMode = false;
            this.UpdateXmlNodes(Module.bn<string>(2496515394), Module.bo<string>(1650825007));
            DownloadForm.IsBusy = false;
            this.UpdateXmlNodes(Module.bq<string>(1166623386), Module.bn<string>(137145550));
        }
    }
}
