/*
 * Handles the end of background work for downloading and installing, and extracts a zip archive on
 * a worker thread. OnDownloadCompleted refreshes the status icon, labels and tooltips, taking one
 * of two paths depending on hasSensorAccess. ExtractUpdate chooses a config and an archive by
 * operating-system bitness and passes each entry to ExtractEntry, which rejects any entry whose
 * path resolves outside the target folder. OnUpdateCompleted then either runs the installer or
 * clicks cancelButton18, depending on isBusy, and resets the progress display. Every error path
 * either shows a message box or, while isBusy is set, appends to logText.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for a BackgroundWorker. A worker error and an exception thrown while
    /// updating the UI end the same way: progressTimer stops, probeWorker is cleared and the
    /// message is shown.
    /// </summary>
    private void OnDownloadCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                // With sensor access, the icon and tooltips are set and the method returns early,
                // so webClient is not disposed and no button refresh runs.
                if (hasSensorAccess)
                {
                    // Each property is written only when its value differs, so setting it again
                    // with an unchanged value is skipped.
                    if (statusIcon.Image != Images.cou)
                        statusIcon.Image = Images.cou;
                    if (toolTip.GetToolTip(statusIcon) != tooltipText)
                        toolTip.SetToolTip(statusIcon, tooltipText);

                    if (isBusy)
                    {
                        if (statusLabel2.Text != Module.bp<string>(3009333366u))
                            statusLabel2.Text = Module.bo<string>(2969030585u);
                    }
                    else if (statusLabel2.Text != Module.bp<string>(1243825779u) && statusLabel2.Text != Module.bo<string>(2401597567u))
                    {
                        // statusLabel2 is overwritten only when it shows neither of the two texts
                        // checked above, so either of those texts stays in place.
                        statusLabel2.Text = Module.br<string>(1375069745u);
                    }

                    if (statusLabel.Text != Module.bp<string>(2151481953u))
                        statusLabel.Text = Module.bo<string>(1246573364u);
                    if (toolTip.GetToolTip(statusLabel) != tooltipText)
                        toolTip.SetToolTip(statusLabel, tooltipText);
                    return;
                }

                // The client is disposed and the field nulled, so later code sees no live client.
                if (webClient != null)
                {
                    webClient.Dispose();
                    webClient = null;
                }

                // axn runs only when both the start and cancel buttons are disabled and hasRun is
                // false.
                if (!startButton4.Enabled && !cancelButton6.Enabled && !hasRun)
                    axn();

                if (statusIcon.Image != Images.coy)
                    statusIcon.Image = Images.coy;
                if (toolTip.GetToolTip(statusIcon) != "")
                    toolTip.SetToolTip(statusIcon, "");

                if (statusLabel2.Text != Module.bn<string>(3703680159u) && statusLabel2.Text != Module.bn<string>(2682174494u))
                    statusLabel2.Text = Module.bp<string>(404818843u);

                if (statusLabel.Text != Module.bp<string>(3173922974u))
                    statusLabel.Text = Module.bq<string>(912534567u);
                if (toolTip.GetToolTip(statusLabel) != "")
                    toolTip.SetToolTip(statusLabel, "");

                // These refreshes run before the check below, so UpdateControlButtons sees the
                // button states they leave behind. It runs when either button is enabled or hasRun
                // is set.
                ApplyControlStates();
                UpdateStartButtons();
                UpdateOptionButtons();
                UpdateToolbarButtons();

                if (startButton4.Enabled || cancelButton6.Enabled || hasRun)
                    UpdateControlButtons();
                return;
            }
            catch (Exception ex)
            {
                progressTimer.Stop();
                probeWorker = null;
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return;
            }
        }

        // Reached only when e.Error is non-null.
        progressTimer.Stop();
        probeWorker = null;
        MessageBox.Show(e.Error.Message);
    }

    /// <summary>
    /// DoWork handler on a worker thread. Both branches extract into the same folder and differ
    /// only in the config and archive names. An exception here, including a rejected entry, reaches
    /// the completion handler as e.Error.
    /// </summary>
    private void ExtractUpdate(object sender, DoWorkEventArgs e)
    {
        if (Environment.Is64BitOperatingSystem)
        {
            LoadConfig(Module.bo<string>(744001539u));
            string archivePath = Path.Combine(Application.StartupPath, Module.bn<string>(4220498877u));
            string targetDir = Path.Combine(Application.StartupPath, Module.bn<string>(929841550u));
            // The using block disposes the archive even if an entry throws. Extraction stops at
            // the first failing entry, and files already written stay on disk.
            using (ZipFile zip = ZipFile.Read(archivePath))
            {
                foreach (ZipEntry entry in zip)
                {
                    ExtractEntry(entry, targetDir);
                }
            }
        }
        else
        {
            LoadConfig(Module.bp<string>(1059974487u));
            string archivePath = Path.Combine(Application.StartupPath, Module.bp<string>(3367243561u));
            string targetDir = Path.Combine(Application.StartupPath, Module.bn<string>(929841550u));
            using (ZipFile zip = ZipFile.Read(archivePath))
            {
                foreach (ZipEntry entry in zip)
                {
                    ExtractEntry(entry, targetDir);
                }
            }
        }
    }

    /// <summary>
    /// Resolves the entry against the folder before extracting. With targetDir "C:\App\out",
    /// baseDir becomes "C:\App\out\", and entry "..\x.dll" resolves to "C:\App\x.dll", which fails
    /// the prefix test and throws. The trailing separator stops "C:\App\outX\..." from matching.
    /// The comparison ignores case, as Windows paths do.
    /// </summary>
    private static void ExtractEntry(ZipEntry entry, string targetDir)
    {
        string baseDir = Path.GetFullPath(targetDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string destination = Path.GetFullPath(Path.Combine(baseDir, entry.FileName));
        if (!destination.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            throw new InvalidDataException("Archive entry lies outside the target folder: " + entry.FileName);
        entry.Extract(targetDir);
    }

    /// <summary>
    /// Completion handler for the install step. On success it performs the file steps and then
    /// either runs the installer or clicks cancel. On any failure it logs or shows the error and
    /// resets the progress display.
    /// </summary>
    private void OnUpdateCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    LoadConfig(Module.bn<string>(3064810298u));
                    // The install button is enabled before the file steps, so it stays enabled if
                    // one of them throws.
                    installButton2.Enabled = true;
                    if (File.Exists(Path.Combine(Application.StartupPath, Module.bo<string>(2866322316u))))
                        File.Delete(Path.Combine(Application.StartupPath, Module.bp<string>(3367243561u)));
                    TouchFiles(Path.Combine(Application.StartupPath, Module.br<string>(3432065574u)));
                    // While isBusy is set, cancelButton18 is clicked in code, which raises its
                    // Click handlers, instead of calling RunInstaller. statusLabel2 is then
                    // changed only when not busy.
                    if (isBusy)
                        cancelButton18.PerformClick();
                    else
                        RunInstaller(Path.Combine(Application.StartupPath, Module.bp<string>(290033996u)), fileName);
                    if (!isBusy)
                        statusLabel2.Text = Module.bq<string>(2207421800u);
                    // Clears the progress bar and the byte, speed and percent labels for the next
                    // run.
                    progressBar2.Value = 0;
                    bytesLabel.Text = Module.bp<string>(175944494u);
                    speedLabel3.Text = Module.bp<string>(4051408322u);
                    percentLabel2.Text = Module.bo<string>(1928096644u);
                    messageLabel.Text = "";
                }
                else
                {
                    LoadConfig(Module.bo<string>(1554561610u));
                    installButton2.Enabled = true;
                    if (File.Exists(Path.Combine(Application.StartupPath, Module.bo<string>(2866322316u))))
                        File.Delete(Path.Combine(Application.StartupPath, Module.bq<string>(1716916850u)));
                    TouchFiles(Path.Combine(Application.StartupPath, Module.bq<string>(3116695353u)));
                    if (!isBusy)
                        RunInstaller(Path.Combine(Application.StartupPath, Module.br<string>(3432065574u)), fileName);
                    else
                        cancelButton18.PerformClick();
                    if (!isBusy)
                        statusLabel2.Text = Module.bq<string>(2207421800u);
                    progressBar2.Value = 0;
                    bytesLabel.Text = Module.bo<string>(502520193u);
                    speedLabel3.Text = Module.bn<string>(2438510788u);
                    percentLabel2.Text = Module.bp<string>(1589297073u);
                    messageLabel.Text = "";
                }
            }
            catch (Exception ex)
            {
                // While busy, the failure is appended to logText as one line and cancel is
                // clicked; otherwise a dialog shows the exception message.
                if (isBusy)
                {
                    installButton2.Enabled = true;
                    logText = string.Concat(logText, Module.bq<string>(3711792880u), Environment.NewLine);
                    cancelButton18.PerformClick();
                }
                else
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                if (!isBusy)
                    statusLabel2.Text = Module.br<string>(1375069745u);
                progressBar2.Value = 0;
                bytesLabel.Text = Module.br<string>(3923652412u);
                speedLabel3.Text = Module.bn<string>(2438510788u);
                percentLabel2.Text = Module.br<string>(3761873083u);
                messageLabel.Text = "";
                return;
            }
            return;
        }

        // The worker-error path follows the same steps as the catch block, but ends by enabling
        // the install button in both cases.
        if (isBusy)
        {
            installButton2.Enabled = true;
            logText = string.Concat(logText, Module.bq<string>(3711792880u), Environment.NewLine);
            cancelButton18.PerformClick();
        }
        else
        {
            MessageBox.Show(e.Error.Message);
        }
        if (!isBusy)
            statusLabel2.Text = Module.bp<string>(1243825779u);
        progressBar2.Value = 0;
        bytesLabel.Text = Module.bn<string>(106565336u);
        speedLabel3.Text = Module.bn<string>(2438510788u);
        percentLabel2.Text = Module.bn<string>(3113728053u);
        messageLabel.Text = "";
        installButton2.Enabled = true;
    }
}
