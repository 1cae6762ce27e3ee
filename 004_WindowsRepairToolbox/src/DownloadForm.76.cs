/*
 * Unpacks architecture-specific zip archives in the background and then handles the end of three
 * background jobs on the form. ZipDoWork picks a 64-bit or 32-bit set of paths from
 * Environment.Is64BitOperatingSystem, extracts each entry through ExtractEntry (which refuses
 * entries that resolve outside the target folder), then renames one file. The three completed
 * handlers share one shape: on success they delete a file, call TouchFiles, and either call
 * RunInstaller or show a dialog, then reset the progress bar and labels. The isBusy flag switches
 * every handler between showing message boxes and instead appending to logText and clicking a
 * button from code.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    //General Variables
    private bool isBusy;

    //Progress Display
    private Label bytesLabel;
    /// <summary>
    /// Each completed handler sets the bar to 0 and rewrites these four labels on every path,
    /// success or failure.
    /// </summary>
    private Label speedLabel3;
    private Label percentLabel2;
    private ProgressBar progressBar2;
    private Label statusLabel2;
    private Label messageLabel;

    //Buttons
    private Button cancelButton4;
    /// <summary>
    /// These buttons are re-enabled or clicked from code by the handlers; PerformClick raises their
    /// Click handlers synchronously.
    /// </summary>
    private Button cancelButton7;
    private Button startButton;
    private Button actionButton2;
    private Button closeButton7;

    /// <summary>
    /// Passed as the second argument to RunInstaller in OnExtractCompleted2; the other handler
    /// passes fixed strings.
    /// </summary>
    private string fileName;
    /// <summary>
    /// Gets one line per failure, each ending in Environment.NewLine, when isBusy is set and no
    /// message box is shown.
    /// </summary>
    private string logText;

    //Extracts the downloaded archive that matches the system's architecture
    private void ZipDoWork(object sender, DoWorkEventArgs e)
    {
        // This tests the OS bitness, not the process, so a 32-bit process on 64-bit Windows still
        // takes this branch.
        if (Environment.Is64BitOperatingSystem)
        {
            // LoadConfig runs before the archive is opened; if it throws, nothing is extracted.
            LoadConfig("config_1");
            string archivePath = Path.Combine(Application.StartupPath, "path_1");
            string targetFolder = Path.Combine(Application.StartupPath, "path_2");
            // The using block disposes the ZipFile, releasing the archive, before File.Move runs.
            using (ZipFile zip = ZipFile.Read(archivePath))
            {
                foreach (ZipEntry entry in zip)
                {
                    // Entries are checked and extracted one by one: if the third entry throws, the
                    // first two stay on disk, the loop stops and File.Move is skipped.
                    ExtractEntry(entry, targetFolder);
                }
            }
            // File.Move throws if the source is missing or the destination already exists.
            File.Move(Path.Combine(Application.StartupPath, "path_5"), Path.Combine(Application.StartupPath, "path_6"));
            // Returning keeps the 32-bit steps below from also running.
            return;
        }

        // Same steps as the 64-bit branch, with its own config key, archive, target folder and
        // rename pair.
        LoadConfig("config_2");
        string otherArchivePath = Path.Combine(Application.StartupPath, "path_3");
        string otherTargetFolder = Path.Combine(Application.StartupPath, "path_4");
        using (ZipFile zip = ZipFile.Read(otherArchivePath))
        {
            foreach (ZipEntry entry in zip)
            {
                ExtractEntry(entry, otherTargetFolder);
            }
        }
        // When this runs in a BackgroundWorker, an exception from any step reaches the completed
        // handler as e.Error instead of ending the program.
        File.Move(Path.Combine(Application.StartupPath, "path_7"), Path.Combine(Application.StartupPath, "path_8"));
    }

    //Extracts an entry only if its destination lies inside the target folder
    private static void ExtractEntry(ZipEntry entry, string targetFolder)
    {
        // A full path with exactly one trailing separator makes the prefix test exact: a base
        // "...\out" becomes "...\out\", so a sibling "...\out2\file" does not count as inside it.
        string basePath = Path.GetFullPath(targetFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        // GetFullPath resolves ".." segments, so an entry named "..\x.txt" becomes a path one
        // level above the target folder.
        string destination = Path.GetFullPath(Path.Combine(basePath, entry.FileName));
        // Case is ignored because Windows paths are case-insensitive; in the example above the
        // destination lacks the "...\out\" prefix and the entry is refused.
        if (!destination.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
        {
            // The throw ends the whole extraction in ZipDoWork, not just this entry.
            throw new IOException("Zip entry is outside the target folder: " + entry.FileName);
        }
        // Extract writes the entry under targetFolder itself; the computed destination is used
        // only for the check above.
        entry.Extract(targetFolder);
    }

    /// <summary>
    /// A non-null e.Error means the worker threw; otherwise the follow-up steps run inside a try so
    /// their own failures are reported in a similar way.
    /// </summary>
    private void OnCompressCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                // Bitness is checked again here instead of being taken from the worker result.
                if (Environment.Is64BitOperatingSystem)
                {
                    LoadConfig("config_3");
                    // Start is enabled before the follow-up steps, so it stays enabled even if a
                    // later step throws.
                    startButton.Enabled = true;
                    if (File.Exists(Path.Combine(Application.StartupPath, "path_1")))
                    {
                        // File.Delete does not throw for a missing file, so the existence test
                        // only decides whether the delete is attempted.
                        File.Delete(Path.Combine(Application.StartupPath, "path_9"));
                    }
                    TouchFiles(Path.Combine(Application.StartupPath, "path_2"));
                    // In busy mode, clicking actionButton2 replaces the RunInstaller call; its
                    // Click handlers finish before the labels below are reset.
                    if (isBusy)
                    {
                        actionButton2.PerformClick();
                    }
                    else
                    {
                        RunInstaller(Path.Combine(Application.StartupPath, "path_2"), "path_10");
                    }
                    // The status text is left unchanged in busy mode, while the bar and other
                    // labels are reset in both modes.
                    if (!isBusy)
                    {
                        statusLabel2.Text = "text_4";
                    }
                    progressBar2.Value = 0;
                    bytesLabel.Text = "text_5";
                    speedLabel3.Text = "text_2";
                    percentLabel2.Text = "text_6";
                    messageLabel.Text = "";
                }
                else
                {
                    // 32-bit counterpart with its own config key and folders; a throw here lands
                    // in the same catch.
                    LoadConfig("config_4");
                    startButton.Enabled = true;
                    if (File.Exists(Path.Combine(Application.StartupPath, "path_9")))
                    {
                        File.Delete(Path.Combine(Application.StartupPath, "path_1"));
                    }
                    TouchFiles(Path.Combine(Application.StartupPath, "path_11"));
                    if (isBusy)
                    {
                        actionButton2.PerformClick();
                    }
                    else
                    {
                        RunInstaller(Path.Combine(Application.StartupPath, "path_11"), "path_12");
                    }
                    if (!isBusy)
                    {
                        statusLabel2.Text = "text_4";
                    }
                    progressBar2.Value = 0;
                    bytesLabel.Text = "text_1";
                    speedLabel3.Text = "text_2";
                    percentLabel2.Text = "text_3";
                    messageLabel.Text = "";
                }
            }
            catch (Exception error)
            {
                // Busy mode records a line in logText and still clicks actionButton2 as on
                // success; otherwise the message is shown with an error icon.
                if (isBusy)
                {
                    startButton.Enabled = true;
                    logText = logText + "text_8" + Environment.NewLine;
                    actionButton2.PerformClick();
                }
                else
                {
                    MessageBox.Show(error.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                if (!isBusy)
                {
                    statusLabel2.Text = "text_7";
                }
                progressBar2.Value = 0;
                bytesLabel.Text = "text_1";
                speedLabel3.Text = "text_9";
                percentLabel2.Text = "text_10";
                messageLabel.Text = "";
            }
        }
        else
        {
            // e.Error holds the exception thrown in the worker; handling mirrors the catch above,
            // and startButton is enabled again at the end in both modes.
            if (isBusy)
            {
                startButton.Enabled = true;
                logText = logText + "text_8" + Environment.NewLine;
                actionButton2.PerformClick();
            }
            else
            {
                MessageBox.Show(e.Error.Message);
            }
            if (!isBusy)
            {
                statusLabel2.Text = "text_11";
            }
            progressBar2.Value = 0;
            bytesLabel.Text = "text_12";
            speedLabel3.Text = "text_9";
            percentLabel2.Text = "text_10";
            messageLabel.Text = "";
            startButton.Enabled = true;
        }
    }

    /// <summary>
    /// Same pattern as OnCompressCompleted, but re-enables cancelButton7, clicks closeButton7 in
    /// busy mode and passes the fileName field to RunInstaller.
    /// </summary>
    private void OnExtractCompleted2(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    LoadConfig("config_5");
                    cancelButton7.Enabled = true;
                    if (File.Exists(Path.Combine(Application.StartupPath, "path_16")))
                    {
                        File.Delete(Path.Combine(Application.StartupPath, "path_16"));
                    }
                    TouchFiles(Path.Combine(Application.StartupPath, "path_13"));
                    if (isBusy)
                    {
                        closeButton7.PerformClick();
                    }
                    else
                    {
                        // fileName is read at completion time, so RunInstaller gets its value as
                        // of now, not as of when the worker started.
                        RunInstaller(Path.Combine(Application.StartupPath, "path_14"), fileName);
                    }
                    if (!isBusy)
                    {
                        statusLabel2.Text = "text_11";
                    }
                    progressBar2.Value = 0;
                    bytesLabel.Text = "text_14";
                    speedLabel3.Text = "text_15";
                    percentLabel2.Text = "text_10";
                    messageLabel.Text = "";
                }
                else
                {
                    LoadConfig("config_6");
                    cancelButton7.Enabled = true;
                    if (File.Exists(Path.Combine(Application.StartupPath, "path_16")))
                    {
                        File.Delete(Path.Combine(Application.StartupPath, "path_17"));
                    }
                    TouchFiles(Path.Combine(Application.StartupPath, "path_15"));
                    if (isBusy)
                    {
                        closeButton7.PerformClick();
                    }
                    else
                    {
                        RunInstaller(Path.Combine(Application.StartupPath, "path_13"), fileName);
                    }
                    if (!isBusy)
                    {
                        statusLabel2.Text = "text_13";
                    }
                    progressBar2.Value = 0;
                    bytesLabel.Text = "text_5";
                    speedLabel3.Text = "text_9";
                    percentLabel2.Text = "text_10";
                    messageLabel.Text = "";
                }
            }
            catch (Exception error)
            {
                // Busy mode logs and clicks closeButton7 here too, the same as on the success
                // path.
                if (isBusy)
                {
                    cancelButton7.Enabled = true;
                    logText = logText + "text_17" + Environment.NewLine;
                    closeButton7.PerformClick();
                }
                else
                {
                    MessageBox.Show(error.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                if (!isBusy)
                {
                    statusLabel2.Text = "text_7";
                }
                progressBar2.Value = 0;
                bytesLabel.Text = "text_1";
                speedLabel3.Text = "text_16";
                percentLabel2.Text = "text_6";
                messageLabel.Text = "";
            }
        }
        else
        {
            // Worker failure: same handling as the catch, with cancelButton7 enabled again at the
            // end.
            if (isBusy)
            {
                cancelButton7.Enabled = true;
                logText = logText + "text_18" + Environment.NewLine;
                closeButton7.PerformClick();
            }
            else
            {
                MessageBox.Show(e.Error.Message);
            }
            if (!isBusy)
            {
                statusLabel2.Text = "text_7";
            }
            progressBar2.Value = 0;
            bytesLabel.Text = "text_1";
            speedLabel3.Text = "text_9";
            percentLabel2.Text = "text_3";
            messageLabel.Text = "";
            cancelButton7.Enabled = true;
        }
    }

    /// <summary>
    /// Has no architecture branch: after a delete and TouchFiles it shows an InfoDialog normally,
    /// or clicks cancelButton4 in busy mode.
    /// </summary>
    private void OnCleanupCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                // closeButton7 is enabled first, so a later throw does not leave it disabled.
                closeButton7.Enabled = true;
                if (File.Exists(Path.Combine(Application.StartupPath, "path_18")))
                {
                    File.Delete(Path.Combine(Application.StartupPath, "path_19"));
                }
                TouchFiles(Path.Combine(Application.StartupPath, "path_20"));
                if (isBusy)
                {
                    cancelButton4.PerformClick();
                }
                else
                {
                    // ShowDialog blocks until the dialog closes, and a form shown modally is not
                    // disposed on close, so Dispose is called explicitly.
                    InfoDialog dialog = new InfoDialog();
                    dialog.StartPosition = FormStartPosition.CenterParent;
                    dialog.ShowDialog();
                    dialog.Dispose();
                }
                if (!isBusy)
                {
                    statusLabel2.Text = "text_20";
                }
                progressBar2.Value = 0;
                bytesLabel.Text = "text_19";
                speedLabel3.Text = "text_15";
                percentLabel2.Text = "text_6";
                messageLabel.Text = "";
            }
            catch (Exception error)
            {
                // A busy-mode failure logs a line and clicks cancelButton4, the same button as on
                // success.
                if (isBusy)
                {
                    closeButton7.Enabled = true;
                    logText = logText + "text_21" + Environment.NewLine;
                    cancelButton4.PerformClick();
                }
                else
                {
                    MessageBox.Show(error.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                if (!isBusy)
                {
                    statusLabel2.Text = "text_4";
                }
                progressBar2.Value = 0;
                bytesLabel.Text = "text_12";
                speedLabel3.Text = "text_15";
                percentLabel2.Text = "text_22";
                messageLabel.Text = "";
            }
        }
        else
        {
            // Worker failure: message box or log line, then reset, with closeButton7 enabled again
            // in both modes.
            if (isBusy)
            {
                closeButton7.Enabled = true;
                logText = logText + "text_23" + Environment.NewLine;
                cancelButton4.PerformClick();
            }
            else
            {
                MessageBox.Show(e.Error.Message);
            }
            if (!isBusy)
            {
                statusLabel2.Text = "text_11";
            }
            progressBar2.Value = 0;
            bytesLabel.Text = "text_5";
            speedLabel3.Text = "text_24";
            percentLabel2.Text = "text_25";
            messageLabel.Text = "";
            closeButton7.Enabled = true;
        }
    }
}
