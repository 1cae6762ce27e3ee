/*
 * Finishes background jobs for a Windows Forms window and holds two helpers: a zip-entry path
 * check and a password check. Two DoWork handlers open a zip under the startup folder and extract
 * every entry into a folder there, rejecting any entry whose resolved path falls outside that
 * folder. The RunWorkerCompleted handlers either post-process (delete a leftover file, call
 * TouchFiles or set a write time, then call RunInstaller) or report the worker's error, and every
 * path resets the progress bar and labels. They share fields such as isBusy, fileName, fileName2
 * and logText; in OnVerifyCompleted6 and OnScanCompleted a set isBusy sends errors to logText and
 * hides a button instead of showing a message box.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    /// <summary>
    /// e.Error carries any exception the worker's DoWork handler threw. There are three outcomes:
    /// success, an exception during post-processing, and a worker error.
    /// </summary>
    private void OnVerifyCompleted6(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                // Paths are built by plain string concatenation rather than Path.Combine, so the
                // literal between StartupPath and the file name must supply any separator.
                if (File.Exists(Application.StartupPath + "STR_2160775778" + fileName))
                {
                    File.Delete(Application.StartupPath + "STR_2160775778" + fileName);
                }

                // Stamps the target with the current time rather than leaving the time from
                // extraction or copying.
                File.SetLastWriteTime(Application.StartupPath + "STR_2291213069" + targetPath2, DateTime.Now);
                // RunInstaller is called only when isBusy is false; when it is true,
                // cancelButton25 is hidden instead.
                if (!isBusy)
                {
                    RunInstaller(Application.StartupPath + "STR_1756818040", targetPath2);
                }
                else
                {
                    cancelButton25.Hide();
                }

                cancelButton14.Enabled = true;
                progressBar.Value = 0;
                sizeLabel.Text = "STR_106565336";
                speedLabel.Text = "STR_971633029";
                percentLabel.Text = "STR_3113728053";
                if (isBusy)
                {
                    statusGroup.Text = "STR_2367555216";
                }
                else
                {
                    statusGroup.Text = "STR_3464507";
                }

                // This return keeps the success path from falling through to the worker-error code
                // below, where e.Error is null and e.Error.ToString() would throw.
                return;
            }
            catch (Exception ex)
            {
                // When isBusy is true, the failure is appended to logText instead of opening a
                // modal box, so the run is not stopped to wait for a click.
                if (isBusy)
                {
                    cancelButton14.Enabled = true;
                    logText = logText + "STR_1492586040" + Environment.NewLine;
                    cancelButton25.Hide();
                }
                else
                {
                    // ex.ToString() includes the stack trace, not just the message.
                    MessageBox.Show(ex.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                cancelButton14.Enabled = true;
                progressBar.Value = 0;
                sizeLabel.Text = "STR_106565336";
                speedLabel.Text = "STR_3851750488";
                percentLabel.Text = "STR_3761873083";
                if (isBusy)
                {
                    statusGroup.Text = "STR_2367555216";
                }
                else
                {
                    statusGroup.Text = "STR_3464507";
                }

                // As on the success path, this return keeps the catch from reaching the e.Error
                // branch below.
                return;
            }
        }

        if (isBusy)
        {
            cancelButton14.Enabled = true;
            logText = logText + "STR_1189705678" + Environment.NewLine;
            cancelButton25.Hide();
        }
        else
        {
            MessageBox.Show(e.Error.ToString());
        }

        // cancelButton14 ends up enabled on every path, so the user can start again after either a
        // success or a failure.
        cancelButton14.Enabled = true;
        progressBar.Value = 0;
        sizeLabel.Text = "STR_502520193";
        speedLabel.Text = "STR_3851750488";
        percentLabel.Text = "STR_205874922";
        if (isBusy)
        {
            statusGroup.Text = "STR_2054587924";
        }
        else
        {
            statusGroup.Text = "STR_4256361376";
        }
    }

    /// <summary>
    /// Every entry is checked before it is written. As a DoWork handler, the IOException from a
    /// rejected entry reaches the worker's RunWorkerCompleted handler as e.Error. Entries extracted
    /// before the rejected one stay on disk.
    /// </summary>
    private void ExtractArchive2(object sender, DoWorkEventArgs e)
    {
        string text = Application.StartupPath + "STR_473607150" + fileName2;
        string extractPath = Application.StartupPath + "STR_857834994";
        // ZipFile.Read is outside the try block, so if opening fails there is nothing to dispose
        // and the exception goes straight to the worker.
        ZipFile zipFile = ZipFile.Read(text);
        try
        {
            foreach (ZipEntry zipEntry in zipFile)
            {
                EnsureEntryInsideFolder(extractPath, zipEntry.FileName);
                zipEntry.Extract(extractPath);
            }
        }
        finally
        {
            // The finally block disposes the archive even when a check or an extraction throws
            // partway through the loop.
            if (zipFile != null)
            {
                zipFile.Dispose();
            }
        }
    }

    private void OnExtractCompleted3(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                // The button is enabled first, so it stays enabled even if a later step in this
                // try block throws.
                ConfirmButtonZm.Enabled = true;
                if (File.Exists(Application.StartupPath + "STR_473607150" + fileName2))
                {
                    File.Delete(Application.StartupPath + "STR_4000630524" + fileName2);
                }

                TouchFiles(Application.StartupPath + "STR_3437542227");
                // Runs only after the zip has been handled and TouchFiles has returned. Any
                // exception from these steps lands in the catch below.
                RunInstaller(Application.StartupPath + "STR_334805063", fileName);
                progressBar.Value = 0;
                sizeLabel.Text = "STR_106565336";
                speedLabel.Text = "STR_971633029";
                percentLabel.Text = "STR_3113728053";
                statusGroup.Text = "STR_2728676489";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                progressBar.Value = 0;
                sizeLabel.Text = "STR_176105111";
                speedLabel.Text = "STR_1143773315";
                percentLabel.Text = "STR_205874922";
                statusGroup.Text = "STR_4256361376";
            }
        }
        else
        {
            MessageBox.Show(e.Error.ToString());
            progressBar.Value = 0;
            sizeLabel.Text = "STR_175944494";
            speedLabel.Text = "STR_1143773315";
            percentLabel.Text = "STR_1589297073";
            statusGroup.Text = "STR_2728676489";
            ConfirmButtonZm.Enabled = true;
        }
    }

    /// <summary>
    /// Extracts every entry, none skipped, using the same per-entry check and disposal as
    /// ExtractArchive2 but with a different archive and target folder.
    /// </summary>
    private void ExtractFilteredEntries(object sender, DoWorkEventArgs e)
    {
        string filePath = Application.StartupPath + "STR_1888117943" + fileName2;
        string folder = Application.StartupPath + "STR_2686255385";
        ZipFile zipFile = ZipFile.Read(filePath);
        try
        {
            foreach (ZipEntry zipEntry in zipFile)
            {
                EnsureEntryInsideFolder(folder, zipEntry.FileName);
                zipEntry.Extract(folder);
            }
        }
        finally
        {
            if (zipFile != null)
            {
                zipFile.Dispose();
            }
        }
    }

    /// <summary>
    /// Picks one of two sets of config keys and paths depending on whether Windows is 64-bit, then
    /// follows the same busy and not-busy handling as OnVerifyCompleted6.
    /// </summary>
    private void OnScanCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                // Environment.Is64BitOperatingSystem reports the OS, not the process, so a 32-bit
                // build of this program on 64-bit Windows still takes this branch.
                if (Environment.Is64BitOperatingSystem)
                {
                    LoadConfig("STR_3802249649");
                    ControlButtonSn.Enabled = true;
                    if (File.Exists(Application.StartupPath + "STR_3426739478" + fileName2))
                    {
                        File.Delete(Application.StartupPath + "STR_3426739478" + fileName2);
                    }

                    TouchFiles(Application.StartupPath + "STR_2380564590");
                    if (!isBusy)
                    {
                        RunInstaller(Application.StartupPath + "STR_2380564590", fileName);
                    }
                    else
                    {
                        ControlButtonSl.Hide();
                    }

                    progressBar.Value = 0;
                    sizeLabel.Text = "STR_175944494";
                    speedLabel.Text = "STR_2438510788";
                    percentLabel.Text = "STR_3113728053";
                    if (isBusy)
                    {
                        statusGroup.Text = "STR_2054587924";
                    }
                    else
                    {
                        statusGroup.Text = "STR_3786170111";
                    }
                }
                else
                {
                    LoadConfig("STR_1550942692");
                    ControlButtonSn.Enabled = true;
                    if (File.Exists(Application.StartupPath + "STR_1504867077" + fileName2))
                    {
                        File.Delete(Application.StartupPath + "STR_3426739478" + fileName2);
                    }

                    TouchFiles(Application.StartupPath + "STR_2686255385");
                    if (!isBusy)
                    {
                        RunInstaller(Application.StartupPath + "STR_3124137071", fileName);
                    }
                    else
                    {
                        ControlButtonSl.Hide();
                    }

                    progressBar.Value = 0;
                    sizeLabel.Text = "STR_176105111";
                    speedLabel.Text = "STR_1143773315";
                    percentLabel.Text = "STR_1589297073";
                    if (isBusy)
                    {
                        statusGroup.Text = "STR_2969030585";
                    }
                    else
                    {
                        statusGroup.Text = "STR_3732967406";
                    }
                }

                // The return keeps a successful run out of the e.Error branch below.
                return;
            }
            catch (Exception ex)
            {
                if (isBusy)
                {
                    ControlButtonSn.Enabled = true;
                    logText = logText + "STR_3607358590" + Environment.NewLine;
                    ControlButtonSl.Hide();
                }
                else
                {
                    MessageBox.Show(ex.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                progressBar.Value = 0;
                sizeLabel.Text = "STR_176105111";
                speedLabel.Text = "STR_3851750488";
                percentLabel.Text = "STR_3113728053";
                if (isBusy)
                {
                    statusGroup.Text = "STR_3009333366";
                }
                else
                {
                    statusGroup.Text = "STR_4256361376";
                }

                return;
            }
        }

        if (isBusy)
        {
            ControlButtonSn.Enabled = true;
            logText = logText + "STR_36604939" + Environment.NewLine;
            ControlButtonSl.Hide();
        }
        else
        {
            MessageBox.Show(e.Error.ToString());
        }

        progressBar.Value = 0;
        sizeLabel.Text = "STR_175944494";
        speedLabel.Text = "STR_3851750488";
        percentLabel.Text = "STR_1589297073";
        if (isBusy)
        {
            statusGroup.Text = "STR_2054587924";
        }
        else
        {
            statusGroup.Text = "STR_2728676489";
        }

        // ControlButtonSn is re-enabled here whether or not isBusy is set; the busy branch above
        // already enabled it.
        ControlButtonSn.Enabled = true;
    }

    /// <summary>
    /// Unlike the other handlers, this one ignores isBusy: on success it always calls RunInstaller,
    /// and every error is shown in a message box.
    /// </summary>
    private void OnRunCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    LoadConfig("STR_571404574");
                    ControlButtonSm.Enabled = true;
                    // The deleted file is a fixed path that does not depend on fileName or
                    // fileName2.
                    if (File.Exists(Application.StartupPath + "STR_133556783"))
                    {
                        File.Delete(Application.StartupPath + "STR_133556783");
                    }

                    TouchFiles(Application.StartupPath + "STR_3904178388");
                    RunInstaller(Application.StartupPath + "STR_239784007", fileName);
                    progressBar.Value = 0;
                    sizeLabel.Text = "STR_106565336";
                    speedLabel.Text = "STR_971633029";
                    percentLabel.Text = "STR_1589297073";
                    statusGroup.Text = "STR_2728676489";
                }
                else
                {
                    LoadConfig("STR_2674773942");
                    ControlButtonSm.Enabled = true;
                    if (File.Exists(Application.StartupPath + "STR_2681611584"))
                    {
                        File.Delete(Application.StartupPath + "STR_2681611584");
                    }

                    TouchFiles(Application.StartupPath + "STR_1189473457");
                    RunInstaller(Application.StartupPath + "STR_2400530022", fileName);
                    progressBar.Value = 0;
                    sizeLabel.Text = "STR_502520193";
                    speedLabel.Text = "STR_971633029";
                    percentLabel.Text = "STR_205874922";
                    statusGroup.Text = "STR_2728676489";
                }

                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                progressBar.Value = 0;
                sizeLabel.Text = "STR_3923652412";
                speedLabel.Text = "STR_4051408322";
                percentLabel.Text = "STR_3761873083";
                statusGroup.Text = "STR_3732967406";
                return;
            }
        }

        // Reached only when the worker failed, because both branches of the try block return.
        MessageBox.Show(e.Error.ToString());
        progressBar.Value = 0;
        sizeLabel.Text = "STR_3923652412";
        speedLabel.Text = "STR_1143773315";
        percentLabel.Text = "STR_3761873083";
        statusGroup.Text = "STR_3786170111";
        // ControlButtonSm is re-enabled on the success and worker-error paths. The catch above
        // returns without re-enabling it, so it keeps whatever state it had before this handler
        // ran.
        ControlButtonSm.Enabled = true;
    }

    /// <summary>
    /// Throws if entryName would resolve outside folder and returns nothing otherwise. Example:
    /// folder C:\App\Out becomes root C:\App\Out\. The entry ..\x.txt resolves to C:\App\x.txt,
    /// which does not start with the root, so it throws. The entry sub/a.txt resolves to
    /// C:\App\Out\sub\a.txt and passes.
    /// </summary>
    private static void EnsureEntryInsideFolder(string folder, string entryName)
    {
        string root = Path.GetFullPath(folder);
        // The trailing separator stops a sibling folder such as C:\App\OutX from passing the
        // prefix test against C:\App\Out.
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }

        // GetFullPath collapses .. segments before the comparison. If entryName is rooted,
        // Path.Combine returns it unchanged, and the prefix test then rejects it.
        string target = Path.GetFullPath(Path.Combine(root, entryName));
        // The comparison ignores case, so C:\app\out\ and C:\App\Out\ count as the same root.
        if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
        {
            throw new IOException("Archive entry points outside the extraction folder: " + entryName);
        }
    }

    /// <summary>
    /// Leading and trailing whitespace is trimmed first, so " pw " and "pw" verify alike.
    /// captureFilePath is passed as the stored BCrypt hash, and a null password throws at Trim.
    /// </summary>
    private bool IsPasswordValid(string password)
    {
        return BCrypt.Net.BCrypt.Verify(password.Trim(), captureFilePath);
    }
}
