/*
 * Finishes a file download, handles the search box and file list, and runs the link actions that
 * copy or launch files under the application's startup folder. When a download ends, the
 * completion handler either reports a cancellation or compares the saved file's size with
 * totalBytes, and retries on a mismatch with frameIndex as the counter. A download of the right
 * size is passed to RunInstaller, or, while isBusy is set, the handler moves on by clicking
 * ControlButtonTt after a short wait. The link handlers and the XML loader refill fileNames, which
 * is bound to fileList, so searching and the Enter key act on the current list.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs when a download ends. A cancelled download is reported, its partial file is removed and
    /// the handler returns early. Otherwise the size check picks one of three paths: retry, give
    /// up, or install or continue the chain.
    /// </summary>
    private void OnDownloadCompleted57(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.webClient = null;
            this.stopwatch.Stop();
            this.progressBar.Value = 0;
            this.actionButton5.Enabled = true;
            // The internet check picks the message for a cancelled download: one with the Hand
            // icon when offline and one with the Asterisk icon when online. Both paths then delete
            // the partial file and call ResetState if isBusy is set.
            if (e.Cancelled && !this.HasInternetConnection())
            {
                MessageBox.Show(Module.bn<string>(2501140739u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bq<string>(2308728754u) + this.fileName))
                {
                    File.Delete(Application.StartupPath + Module.br<string>(4249572451u) + this.fileName);
                }
                if (this.isBusy)
                {
                    this.ResetState();
                }
            }
            else if (e.Cancelled && this.HasInternetConnection())
            {
                MessageBox.Show(Module.bq<string>(1553332236u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bp<string>(504473321u) + this.fileName))
                {
                    File.Delete(Application.StartupPath + Module.bp<string>(504473321u) + this.fileName);
                }
                if (this.isBusy)
                {
                    this.ResetState();
                }
            }
            // The labels are reset for every outcome, including a cancellation, before the early
            // return below.
            this.sizeLabel.Text = Module.bq<string>(176105111u);
            this.speedLabel.Text = Module.bp<string>(4051408322u);
            this.percentLabel.Text = Module.bp<string>(1589297073u);
            if (!this.isBusy)
            {
                this.statusGroup.Text = Module.bp<string>(3464507u);
            }
            else
            {
                this.statusGroup.Text = Module.bn<string>(2367555216u);
            }
            if (e.Cancelled)
            {
                return;
            }
            // FileInfo.Length throws if the file is missing, so that case falls into the catch
            // block rather than the size check.
            if (new FileInfo(Application.StartupPath + Module.bo<string>(2294637772u) + this.fileName).Length != this.totalBytes)
            {
                // frameIndex counts retries. At 0 it becomes 1 and the download retries, at 1 it
                // becomes 2 and retries again, and at 2 the handler gives up, so there are at most
                // two retries.
                if (this.frameIndex < 2)
                {
                    this.frameIndex++;
                    // The folder is deleted recursively before each retry, so the retry starts
                    // without leftover files.
                    if (Directory.Exists(Application.StartupPath + Module.bp<string>(942404059u)))
                    {
                        Directory.Delete(Application.StartupPath + Module.bq<string>(3407772416u), true);
                    }
                    this.statusGroup.Text = Module.bo<string>(1994054510u);
                    // PerformClick does nothing on a disabled button, so the button is enabled for
                    // the click and then disabled again while the retry runs.
                    this.actionButton5.Enabled = true;
                    this.actionButton5.PerformClick();
                    this.actionButton5.Enabled = false;
                    return;
                }
                if (Directory.Exists(Application.StartupPath + Module.bq<string>(3407772416u)))
                {
                    Directory.Delete(Application.StartupPath + Module.bq<string>(3407772416u), true);
                }
                if (this.isBusy)
                {
                    this.actionButton5.Enabled = true;
                    this.statusGroup.Text = Module.br<string>(2054587924u);
                    // While isBusy is set, a failure is appended to logText and the chain carries
                    // on, instead of showing a dialog.
                    this.logText = this.logText + Module.br<string>(3153068110u) + Environment.NewLine;
                    // isBusy is cleared during the wait and set again before the click, so any
                    // handler run by DoEvents during the wait sees it as false.
                    this.isBusy = false;
                    this.mainTabs.SelectedTab = this.progressTab;
                    DateTime waitStart = DateTime.Now;
                    // TimeSpan.Seconds is the whole-second part, so the loop ends once at least
                    // one second has passed. DoEvents keeps the form responsive, and Sleep(1)
                    // stops the loop from spinning at full speed.
                    while (DateTime.Now.Subtract(waitStart).Seconds < 1)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                    }
                    this.isBusy = true;
                    this.ControlButtonTt.PerformClick();
                }
                else
                {
                    MessageBox.Show(Module.bo<string>(3845411961u), Module.bp<string>(2662099131u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                // frameIndex is reset once the handler gives up, so the next download again gets
                // two retries.
                this.frameIndex = 0;
                this.progressBar.Value = 0;
                this.actionButton5.Enabled = true;
                this.sizeLabel.Text = Module.bp<string>(175944494u);
                this.speedLabel.Text = Module.bo<string>(971633029u);
                this.percentLabel.Text = Module.bo<string>(1928096644u);
                if (this.isBusy)
                {
                    this.statusGroup.Text = Module.bn<string>(2367555216u);
                }
                else
                {
                    this.statusGroup.Text = Module.bq<string>(4256361376u);
                }
                return;
            }
            // From here on, the file size matched totalBytes.
            this.actionButton5.Enabled = true;
            if (!this.isBusy)
            {
                // With isBusy false, the completed file is handed to RunInstaller with its folder
                // and file name. With isBusy set, the handler skips the installer and continues
                // the chain after the same one-second wait.
                this.RunInstaller(Application.StartupPath + Module.bp<string>(942404059u), this.fileName);
            }
            else
            {
                this.isBusy = false;
                this.mainTabs.SelectedTab = this.progressTab;
                DateTime waitStart = DateTime.Now;
                while (DateTime.Now.Subtract(waitStart).Seconds < 1)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                this.isBusy = true;
                this.ControlButtonTt.PerformClick();
            }
        }
        catch (Exception ex)
        {
            // On any exception, webClient is cleared. While isBusy is set, a log line is written
            // and the chain continues; otherwise the error is shown and the form is reset to idle.
            this.webClient = null;
            if (this.isBusy)
            {
                this.actionButton5.Enabled = true;
                this.logText = this.logText + Module.bp<string>(1498322432u) + Environment.NewLine;
                this.isBusy = false;
                this.mainTabs.SelectedTab = this.progressTab;
                DateTime waitStart = DateTime.Now;
                while (DateTime.Now.Subtract(waitStart).Seconds < 1)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                this.isBusy = true;
                this.ControlButtonTt.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.frameIndex = 0;
                this.progressBar.Value = 0;
                this.actionButton5.Enabled = true;
                this.statusGroup.Text = Module.bp<string>(3464507u);
                this.percentLabel.Text = Module.bn<string>(3113728053u);
                this.sizeLabel.Text = Module.bq<string>(176105111u);
                this.speedLabel.Text = Module.br<string>(3851750488u);
            }
        }
    }

    /// <summary>
    /// Clears the search box only when it still holds the placeholder text, so text the user typed
    /// is kept.
    /// </summary>
    private void ClearPlaceholderText(object sender, EventArgs e)
    {
        if (this.fanSpeedTextBox.Text == Module.bo<string>(2012292453u))
        {
            this.fanSpeedTextBox.Text = "";
            this.fanSpeedTextBox.ForeColor = Color.Black;
        }
    }

    /// <summary>
    /// Puts the grey placeholder back only when the box is empty.
    /// </summary>
    private void RestorePlaceholderText(object sender, EventArgs e)
    {
        if (this.fanSpeedTextBox.TextLength == 0)
        {
            this.fanSpeedTextBox.Text = Module.bp<string>(249698530u);
            this.fanSpeedTextBox.ForeColor = Color.LightGray;
        }
    }

    private void OnSearchKeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Return)
        {
            // Enter starts a download for most list selections. One particular selection text runs
            // CopySelectedFile instead.
            if (this.fileList.GetItemText(this.fileList.SelectedItem) != Module.bp<string>(4125162358u))
            {
                this.StartDownload7();
            }
            else
            {
                this.CopySelectedFile();
            }
            // Marking the key as handled and suppressed stops the Enter key from also reaching the
            // text box.
            e.Handled = true;
            e.SuppressKeyPress = true;
        }
        else if (e.KeyCode == Keys.Down)
        {
            // The Down arrow moves focus into the list, so the user can move between results with
            // the arrow keys.
            this.fileList.Focus();
        }
    }

    private void SearchItems(object sender, EventArgs e)
    {
        try
        {
            // Text that contains the marker string is kept in captureFilePath and clears the list
            // selection, so no search is run.
            if (this.fanSpeedTextBox.Text.Contains(Module.bn<string>(980445604u)))
            {
                this.captureFilePath = this.fanSpeedTextBox.Text;
                this.fileList.SelectedItem = null;
                return;
            }
            // Each list item is turned into text, and the first one that passes IsPasswordValid is
            // chosen. FirstOrDefault gives null when nothing matches.
            string match = this.fileList.Items.Cast<object>()
                .Select<object, string>(DelegateCache.FileFilters.ToText)
                .Where(this.IsPasswordValid)
                .FirstOrDefault();
            // When nothing matches, the current selection stays as it is.
            if (!string.IsNullOrEmpty(match))
            {
                this.fileList.SelectedItem = match;
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnFirstLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            // The folder is created first if it is missing, so that Process.Start has something to
            // open.
            if (!Directory.Exists(Application.StartupPath + Module.br<string>(1117919177u)))
            {
                Directory.CreateDirectory(Application.StartupPath + Module.bn<string>(1340826815u));
            }
            Process.Start(Application.StartupPath + Module.bq<string>(1174140512u));
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnSecondLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            // If the first file exists, it is launched with a path argument. Otherwise, if the
            // second file exists, it is copied over the first (overwriting it), the list is
            // rebuilt, and then it is launched. If neither file exists, nothing happens.
            if (File.Exists(Application.StartupPath + Module.bo<string>(3136874564u)))
            {
                Process.Start(Application.StartupPath + Module.bo<string>(2986994011u), Application.StartupPath + Module.br<string>(2457871611u));
            }
            else if (File.Exists(Application.StartupPath + Module.bn<string>(1899326575u)))
            {
                File.Copy(Application.StartupPath + Module.bq<string>(3402993328u), Application.StartupPath + Module.bo<string>(3136874564u), true);
                this.RebuildFileList();
                Process.Start(Application.StartupPath + Module.bn<string>(3187131154u), Application.StartupPath + Module.bp<string>(1272929009u));
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnUninstallLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        this.ConfirmAndUninstall();
    }

    private void ConfirmAndUninstall()
    {
        // The default button is No (Button2), so pressing Enter on the dialog does not confirm.
        if (MessageBox.Show(Module.bq<string>(3886827430u), Module.bp<string>(2037531520u), MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
        {
            return;
        }
        try
        {
            if (File.Exists(Application.StartupPath + Module.bq<string>(586261418u)))
            {
                // While the file is locked, a message is shown and no copy is made.
                if (this.IsFileLocked(new FileInfo(Application.StartupPath + Module.bp<string>(1272929009u))))
                {
                    MessageBox.Show(Module.bo<string>(4284904861u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else if (File.Exists(Application.StartupPath + Module.bq<string>(3402993328u)))
                {
                    // The copy overwrites the existing file, and then the list is rebuilt from the
                    // result.
                    File.Copy(Application.StartupPath + Module.bp<string>(2611877163u), Application.StartupPath + Module.bq<string>(586261418u), true);
                    this.RebuildFileList();
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Reads items from an XML file under the startup folder. Exceptions from a missing or
    /// malformed file are not caught here and reach the caller.
    /// </summary>
    private void LoadItemsFromXml()
    {
        using (XmlReader xmlReader = XmlReader.Create(Application.StartupPath + Module.bp<string>(1272929009u)))
        {
            while (xmlReader.Read())
            {
                if (!xmlReader.IsStartElement() || xmlReader.Name != Module.bp<string>(2950942881u))
                {
                    continue;
                }
                // ReadToFollowing searches forward through the rest of the document, not only
                // inside the matched element. After it returns false, the outer Read loop reaches
                // the end of the document.
                while (xmlReader.ReadToFollowing(Module.bn<string>(304467109u)))
                {
                    string xmlText = xmlReader.GetAttribute(Module.bp<string>(3575788630u));
                    // If the attribute is missing, GetAttribute returns null and the item text is
                    // the prefix alone.
                    this.itemPath = Module.bq<string>(3551842383u) + xmlText;
                    // Items already in the list are skipped, so reading the same XML again adds no
                    // duplicates.
                    if (!this.fileList.Items.Contains(this.itemPath))
                    {
                        this.fileNames.Add(this.itemPath);
                        // Setting DataSource to null and back makes the list box rebind, because
                        // the list does not announce items added to fileNames.
                        this.fileList.DataSource = null;
                        this.fileList.DataSource = this.fileNames;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the file list on click.
    /// </summary>
    private void OnLaunchClicked2(object sender, EventArgs e)
    {
        this.RebuildFileList();
    }
}
