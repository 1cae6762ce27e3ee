/*
 * Builds the main window's start state, then reacts to user actions. Every fixed text and path
 * comes from Module lookups with numeric keys, and each path is appended straight to
 * Application.StartupPath. The two checkboxes drive the work: autoStartCheck switches the results
 * tab and an XML setting, and backupCheck chooses between prompting for input and writing a
 * one-line marker file. Failures are caught in each handler and shown in an error box instead of
 * escaping.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public partial class AppConfig : Form {
    // METHODS
    private void BeginRun(object sender, EventArgs e) {
        // Any exception stops the remaining steps, so a missing icon file leaves both checkboxes
        // as they were.
        try { // Main Form Load
            this.Text = Module.bm<string>(3217979545u);
            statusBox.ForeColor = Color.LightGray;
            statusBox.Text = Module.bp<string>(4163982276u);
            UpdateXmlValue(Module.bq<string>(790224884u), Module.bn<string>(3655157162u));
            logoBox.Image = ImageResources.Bitmap15;
            logoBox.Refresh();
            // The looked-up string must begin with its own path separator, because it is joined to
            // the folder path without one.
            this.Icon = new Icon(Application.StartupPath + Module.bq<string>(1041464649u));
            if (File.Exists(Application.StartupPath + Module.bm<string>(2488449926u))) {
                File.Delete(Application.StartupPath + Module.bq<string>(1855165494u));
            }
            autoStartCheck.Checked = false;
            backupCheck.Checked = false;
        } catch (Exception ex) {
            // The exception text is shown with an empty caption and a stop icon, the same as in
            // the other handlers.
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
    // Apply the options
    private void ApplyOptions(object sender, EventArgs e) {
        try {
            // The XML setting is always written with a different pair of values in each branch, so
            // it follows the checkbox state.
            if (autoStartCheck.Checked) {
                mainTabs.TabPages.Remove(resultsPage);
                UpdateXmlValue(Module.bq<string>(182539094u), Module.bn<string>(1471827986u));
            } else {
                mainTabs.TabPages.Add(resultsPage);
                UpdateXmlValue(Module.bn<string>(192688099u), Module.bq<string>(3214235376u));
            }
        } catch (Exception ex) {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
    private void ExportData(object sender, EventArgs e) {
        try {
            // When checked, the handler shows the input dialog only if the file's first line
            // matches the expected text.
            if (backupCheck.Checked) {
                using (StreamReader reader = new StreamReader(Application.StartupPath + Module.bp<string>(3887488982u), false)) {
                    if (reader.ReadLine() == Module.bp<string>(1335968844u)) {
                        reader.Close();
                        InputDialog dialog = new InputDialog();
                        dialog.StartPosition = FormStartPosition.CenterParent;
                        dialog.ShowDialog();
                        // An empty answer, including closing the dialog without typing, unchecks
                        // the option again.
                        if (dialog.inputTextBox.Text == "") {
                            backupCheck.Checked = false;
                        }
                        dialog.Dispose();
                    } else {
                        reader.Close();
                    }
                }
                // Returning here keeps the unchecked branch from running.
                return;
            }
            // A file whose first line already matches the marker text is left untouched, so the
            // message appears only once.
            using (StreamReader reader = new StreamReader(Application.StartupPath + Module.bm<string>(3120268611u), false)) {
                if (reader.ReadLine() == Module.bo<string>(85311065u)) {
                    reader.Close();
                } else {
                    // Closing the reader first frees its file handle before the writer opens a
                    // file.
                    reader.Close();
                    // Passing false to the writer overwrites the file, leaving the marker as its
                    // only line.
                    using (StreamWriter writer = new StreamWriter(Application.StartupPath + Module.bp<string>(3887488982u), false)) {
                        writer.WriteLine(Module.bo<string>(85311065u));
                        writer.Close();
                        MessageBox.Show(Module.bm<string>(358040815u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                }
            }
        } catch (Exception ex) {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }
    private void ShowBackupDialog(object sender, EventArgs e) {
        using (BackupForm form = new BackupForm()) {
            form.ShowDialog();
        }
    }
    private void ShowOptions(object sender, EventArgs e) {
        using (HelpForm form = new HelpForm()) {
            form.ShowDialog();
        }
    }
    private void OpenHomepage(object sender, LinkLabelLinkClickedEventArgs e) {
        Process.Start(Module.bn<string>(2375587326u));
    }
    private void OpenSupport(object sender, LinkLabelLinkClickedEventArgs e) {
        Process.Start(Module.bm<string>(815074521u));
    }
    private void ConfirmReset(object sender, EventArgs e) {
        // The four texts are joined with a blank line between each pair.
        string message = string.Concat(new string[] {
            Module.bp<string>(151103631u), Environment.NewLine, Environment.NewLine,
            Module.bq<string>(3484902387u), Environment.NewLine, Environment.NewLine,
            Module.bq<string>(180045595u), Environment.NewLine, Environment.NewLine,
            Module.bn<string>(2065799921u)
        });
        // The process starts only on OK, and Cancel or closing the box does nothing.
        if (MessageBox.Show(message, Module.bo<string>(2747071641u), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.OK) {
            Process.Start(Module.bm<string>(3316393205u));
        }
    }
}
