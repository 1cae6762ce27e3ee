/*
 * Downloads a package into a folder under the application's startup directory, checks that the
 * saved file has the size the server reported, and then runs an installer from it or hands control
 * to the next step. The cancel-button handler leads to BeginDownload through RetryDownload.
 * BeginDownload prepares the folder and starts an asynchronous WebClient transfer. The progress
 * handler updates the labels and records the expected size in totalBytes, which the completion
 * handler later compares against the file on disk. When isBusy is set, failures are appended to
 * logText and the flow continues by clicking another button instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for a transfer. It first clears the client, stopwatch and progress bar so
    /// the form is ready for the next attempt, whatever the outcome.
    /// </summary>
    private void OnDownloadCompleted10(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            stopwatch.Reset();
            progressBar2.Value = 0;
            closeButton5.Enabled = true;
            // A cancelled transfer gets a different message depending on whether a connection is
            // available. In both cases the partial file is removed, and the busy state is reset.
            if (e.Cancelled && !HasInternetConnection())
            {
                MessageBox.Show(Module.bp<string>(3477062679u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bo<string>(552845935u)))
                {
                    File.Delete(Application.StartupPath + Module.br<string>(2051857062u));
                }
                if (isBusy)
                {
                    ResetState();
                }
            }
            else if (e.Cancelled && HasInternetConnection())
            {
                MessageBox.Show(Module.bq<string>(1553332236u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bq<string>(831040953u)))
                {
                    File.Delete(Application.StartupPath + Module.br<string>(2051857062u));
                }
                if (isBusy)
                {
                    ResetState();
                }
            }
            bytesLabel.Text = Module.bo<string>(502520193u);
            speedLabel3.Text = Module.bo<string>(971633029u);
            percentLabel2.Text = Module.bo<string>(1928096644u);
            messageLabel.Text = "";
            // Cancelled transfers stop here, after the labels are reset, so the size check below
            // only runs for transfers that ran to completion.
            if (e.Cancelled)
            {
                return;
            }
            // totalBytes holds the last TotalBytesToReceive reported by the progress handler. A
            // size mismatch means the file on disk is incomplete or altered.
            if (new FileInfo(Application.StartupPath + Module.bo<string>(552845935u)).Length != totalBytes)
            {
                // networkUpReading counts retries. Starting from 0, the first and second
                // mismatches raise it to 1 and 2 and retry. The third mismatch finds 2, falls
                // through to the failure path, and resets the counter to 0.
                if (networkUpReading < 2)
                {
                    networkUpReading++;
                    if (Directory.Exists(Application.StartupPath + Module.bo<string>(553531530u)))
                    {
                        Directory.Delete(Application.StartupPath + Module.bo<string>(553531530u), true);
                    }
                    messageLabel.Text = Module.bo<string>(2106087987u);
                    // The button is enabled before PerformClick so the click is actually raised,
                    // then disabled again while the retry runs.
                    closeButton5.Enabled = true;
                    closeButton5.PerformClick();
                    closeButton5.Enabled = false;
                    return;
                }
                if (Directory.Exists(Application.StartupPath + Module.bq<string>(3332601156u)))
                {
                    Directory.Delete(Application.StartupPath + Module.bq<string>(3332601156u), true);
                }
                // In busy mode the failure is logged and the next step is started through
                // startButton6. Otherwise the user sees an error dialog.
                if (isBusy)
                {
                    closeButton5.Enabled = true;
                    messageLabel.Text = "";
                    logText = logText + Module.bo<string>(1377255862u) + Environment.NewLine;
                    startButton6.PerformClick();
                }
                else
                {
                    MessageBox.Show(Module.br<string>(3204633172u), Module.br<string>(2268349961u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                networkUpReading = 0;
                progressBar2.Value = 0;
                closeButton5.Enabled = true;
                bytesLabel.Text = Module.bn<string>(106565336u);
                speedLabel3.Text = Module.bo<string>(971633029u);
                percentLabel2.Text = Module.bq<string>(205874922u);
                messageLabel.Text = "";
                return;
            }
            closeButton5.Enabled = true;
            // The size check passed. Outside busy mode the downloaded installer is launched, while
            // in busy mode control moves on to the next step.
            if (!isBusy)
            {
                RunInstaller(Application.StartupPath + Module.bp<string>(2342528279u), Module.bq<string>(682191898u));
            }
            else
            {
                startButton6.PerformClick();
            }
        }
        catch (Exception ex)
        {
            // Any exception ends this transfer. It is logged and skipped in busy mode, or shown in
            // a dialog followed by a full reset of the counter and labels.
            webClient = null;
            if (isBusy)
            {
                closeButton5.Enabled = true;
                logText = logText + Module.bp<string>(1539864563u) + Environment.NewLine;
                startButton6.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                networkUpReading = 0;
                progressBar2.Value = 0;
                closeButton5.Enabled = true;
                bytesLabel.Text = Module.bo<string>(502520193u);
                speedLabel3.Text = Module.bo<string>(971633029u);
                percentLabel2.Text = Module.bo<string>(1928096644u);
                messageLabel.Text = "";
            }
        }
    }

    /// <summary>
    /// Launches a fixed target through the shell and reports any launch failure in a dialog.
    /// </summary>
    private void OnStartClicked(object sender, EventArgs e)
    {
        try
        {
            Process.Start(Module.bp<string>(1120361095u));
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Entry point of the download flow. It refuses to start while another transfer is running.
    /// </summary>
    private void OnCancelClicked(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                MessageBox.Show(Module.bq<string>(1121520630u), Module.bp<string>(1259839719u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            UpdateElapsedTimer();
            // A pending resume in busy mode is handled by resetting state and clearing the flag
            // only. If that reset throws, the error is shown and the method continues into the
            // normal flow.
            if (isBusy && resumePending)
            {
                try
                {
                    ResetState();
                    resumePending = false;
                    return;
                }
                catch (Exception ex2)
                {
                    MessageBox.Show(ex2.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            ReadVersionInfo(Module.bp<string>(2172322553u));
            // In busy mode, a sourceUrl containing the given marker skips this item by clicking
            // cancelButton9.
            if (isBusy && sourceUrl.Contains(Module.bq<string>(1211427449u)))
            {
                cancelButton9.PerformClick();
                return;
            }
            // Windows XP is rejected with a warning before any download starts.
            if (IsWindowsXp())
            {
                MessageBox.Show(Module.bn<string>(1804430111u), Module.bn<string>(1741800160u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            RetryDownload();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Chooses the transfer routine by operating-system bitness: 64-bit systems use StartDownload
    /// and others use BeginDownload. Errors from either are shown in a dialog.
    /// </summary>
    private void RetryDownload()
    {
        try
        {
            if (Environment.Is64BitOperatingSystem)
            {
                StartDownload();
            }
            else
            {
                BeginDownload();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void BeginDownload()
    {
        try
        {
            if (IsDownloading())
            {
                MessageBox.Show(Module.bp<string>(3986612261u), Module.bq<string>(3116396660u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // The start button stays disabled while the transfer is being set up. Every early
            // return below re-enables it.
            startButton6.Enabled = false;
            LoadConfig(Module.bo<string>(1395493805u));
            // Folder handling has four cases. A missing folder is created. A folder lacking the
            // expected file is recreated empty. A folder whose contents IsDownloadNeeded judges
            // outdated is wiped, either silently in busy or paused mode or after asking the user.
            // Otherwise the existing copy is used without downloading.
            if (!Directory.Exists(Application.StartupPath + Module.bp<string>(2132776545u)))
            {
                Directory.CreateDirectory(Application.StartupPath + Module.bn<string>(2704973541u));
            }
            else if (!File.Exists(Application.StartupPath + Module.bn<string>(2291757523u)))
            {
                Directory.Delete(Application.StartupPath + Module.br<string>(1940100651u), true);
                Directory.CreateDirectory(Application.StartupPath + Module.bn<string>(2704973541u));
            }
            else if (IsDownloadNeeded(Application.StartupPath + Module.bo<string>(3458712666u), downloadUrl2))
            {
                if (isBusy || isPaused)
                {
                    Directory.Delete(Application.StartupPath + Module.br<string>(1940100651u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(3816435258u));
                }
                else
                {
                    // Yes wipes the folder and downloads again. No runs the installer already
                    // present. Cancel, or closing the dialog, which also returns Cancel, aborts
                    // without changes.
                    DialogResult answer = MessageBox.Show(Module.bp<string>(3202514884u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(4227354975u), Module.bo<string>(1085448774u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        startButton6.Enabled = true;
                        RunInstaller(Application.StartupPath + Module.bp<string>(920495863u), Module.bo<string>(2675166712u));
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        startButton6.Enabled = true;
                        return;
                    }
                    Directory.Delete(Application.StartupPath + Module.bn<string>(2704973541u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(2132776545u));
                }
            }
            else
            {
                // Nothing needs downloading. In busy mode the item is skipped through
                // cancelButton9, and otherwise the existing installer is run.
                startButton6.Enabled = true;
                if (isBusy)
                {
                    cancelButton9.PerformClick();
                    startButton6.Enabled = true;
                    return;
                }
                RunInstaller(Application.StartupPath + Module.br<string>(20627709u), Module.br<string>(487990215u));
                return;
            }
            // TryDownloadData is a pre-check on downloadUrl2, so an unreachable source is reported
            // before any file is created.
            if (!TryDownloadData(downloadUrl2))
            {
                if (isBusy)
                {
                    startButton6.Enabled = true;
                    logText = logText + Module.bn<string>(2472791278u) + Environment.NewLine;
                    cancelButton9.PerformClick();
                    return;
                }
                // This overload takes a help file path as its last argument, which attaches a Help
                // button to the error dialog.
                MessageBox.Show(Module.bo<string>(3263854570u) + Environment.NewLine + Environment.NewLine + Module.bo<string>(2511025225u), Module.br<string>(2268349961u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.br<string>(254308962u));
                startButton6.Enabled = true;
                return;
            }
            using (webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted11);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged7);
                // The stopwatch must be running before the transfer starts, because the progress
                // handler divides by its elapsed seconds.
                stopwatch.Start();
                // DownloadFileAsync returns immediately. Completion and progress arrive later
                // through OnDownloadCompleted11 and OnDownloadProgressChanged7.
                webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + Module.bq<string>(1672112787u));
            }
        }
        catch (Exception ex)
        {
            // Setup failures are logged and skipped in busy mode, or shown to the user, who can
            // then press start again.
            webClient = null;
            if (isBusy)
            {
                startButton6.Enabled = true;
                logText = logText + Module.br<string>(326210886u) + Environment.NewLine;
                cancelButton9.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                startButton6.Enabled = true;
            }
        }
    }

    private void OnDownloadProgressChanged7(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes divided by 1024 and by elapsed seconds, giving KB per second. For
        // example, 2,097,152 bytes after 4 seconds gives 2048 / 4 = 512. At zero elapsed seconds
        // the double division yields infinity rather than throwing.
        speedLabel3.Text = string.Format(Module.bo<string>(315752676u), (e.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds).ToString(Module.br<string>(1900631700u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(4166454557u);
        // Both sizes are converted to megabytes by dividing by 1024 twice. For example, 5,242,880
        // bytes becomes 5.
        bytesLabel.Text = string.Format(Module.bn<string>(3788945318u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(3482651661u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(4106317881u)));
        // The expected size is stored on every progress event, so the completion handler compares
        // against the last value reported.
        totalBytes = e.TotalBytesToReceive;
    }
}
