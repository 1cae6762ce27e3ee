/*
 * Manages a form's file download, from the click that starts it to the checks once it ends. The
 * click handler decides whether a cached file under the application's startup folder can be
 * reused, asks the user where needed, and checks connectivity and the source before starting an
 * asynchronous WebClient download. The progress handler updates the bar and the speed, percent and
 * size labels, and records totalBytes. The completion handler compares the saved file's length
 * with totalBytes, retries up to two times, and then hands work to a BackgroundWorker. The isBusy
 * flag picks between two modes: logging to logText and clicking buttons when it is set, and
 * message boxes when it is not.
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
    /// Handles the end of a transfer in three stages: cancellation, then a file-size check with
    /// limited retries, then background processing.
    /// </summary>
    private void OnDownloadCompleted31(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Stopping the stopwatch freezes the time base used for the speed figure, and clearing
            // webClient marks that no transfer is held.
            stopwatch.Stop();
            webClient = null;
            // A cancellation while the connection is down is treated as a lost connection: the
            // user is warned, the target file is removed if present, and the progress controls are
            // reset.
            if (e.Cancelled && !HasInternetConnection())
            {
                MessageBox.Show(Module.br<string>(3510216349u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Path.Combine(Application.StartupPath, Module.bp<string>(3678134576u))))
                {
                    File.Delete(Path.Combine(Application.StartupPath, Module.bq<string>(2138523093u)));
                }
                progressBar2.Value = 0;
                bytesLabel.Text = Module.bp<string>(175944494u);
                speedLabel3.Text = Module.bn<string>(2438510788u);
                percentLabel2.Text = Module.bo<string>(1928096644u);
                actionButton6.Enabled = true;
                return;
            }
            // Any other cancellation is treated as a user stop. The connection is checked again
            // here, so if it has dropped since the previous check, nothing is reset and the method
            // only returns.
            if (e.Cancelled)
            {
                if (HasInternetConnection())
                {
                    MessageBox.Show(Module.br<string>(3078804805u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (File.Exists(Path.Combine(Application.StartupPath, Module.bq<string>(2138523093u))))
                    {
                        File.Delete(Path.Combine(Application.StartupPath, Module.bq<string>(2138523093u)));
                    }
                    progressBar2.Value = 0;
                    bytesLabel.Text = Module.bp<string>(175944494u);
                    speedLabel3.Text = Module.bp<string>(4051408322u);
                    percentLabel2.Text = Module.bo<string>(1928096644u);
                    messageLabel.Text = "";
                    // In busy mode ResetState also runs, so that a cancelled run does not leave
                    // the busy flow half set.
                    if (isBusy)
                    {
                        ResetState();
                    }
                    actionButton6.Enabled = true;
                }
                return;
            }
            // The transfer counts as complete only if the file length equals totalBytes, which the
            // progress handler copies from TotalBytesToReceive. FileInfo.Length throws if the file
            // is missing, which sends control to the catch block.
            if (new FileInfo(Path.Combine(Application.StartupPath, Module.bq<string>(2138523093u))).Length != totalBytes)
            {
                // Two retries are allowed: with retryCount5 at 0 or 1 it increments and retries. A
                // third mismatch falls through to the failure path, which sets the counter back to
                // 0.
                if (retryCount5 < 2)
                {
                    retryCount5++;
                    if (Directory.Exists(Path.Combine(Application.StartupPath, Module.bp<string>(128647176u))))
                    {
                        Directory.Delete(Path.Combine(Application.StartupPath, Module.bo<string>(4197692155u)), true);
                    }
                    messageLabel.Text = Module.bn<string>(801806441u);
                    // The button is enabled for a moment because PerformClick raises Click only on
                    // a button that can be selected. It is disabled again straight after, so the
                    // user cannot start a second run while the retry is underway.
                    actionButton6.Enabled = true;
                    actionButton6.PerformClick();
                    actionButton6.Enabled = false;
                    return;
                }
                if (Directory.Exists(Path.Combine(Application.StartupPath, Module.br<string>(3484819354u))))
                {
                    Directory.Delete(Path.Combine(Application.StartupPath, Module.bp<string>(128647176u)), true);
                }
                // On final failure, busy mode appends a line to logText and moves on by clicking
                // actionButton9. Interactive mode shows an error box instead. Both modes then
                // reset the counter and the controls.
                if (isBusy)
                {
                    actionButton6.Enabled = true;
                    messageLabel.Text = "";
                    logText = string.Concat(logText, Module.bq<string>(1624919180u), Environment.NewLine);
                    actionButton9.PerformClick();
                }
                else
                {
                    MessageBox.Show(Module.br<string>(3204633172u), Module.bn<string>(4292215679u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                retryCount5 = 0;
                progressBar2.Value = 0;
                bytesLabel.Text = Module.bn<string>(106565336u);
                speedLabel3.Text = Module.bn<string>(2438510788u);
                percentLabel2.Text = Module.bo<string>(1928096644u);
                messageLabel.Text = "";
                actionButton6.Enabled = true;
                return;
            }
            // The size matched. The status label is updated only in interactive mode.
            if (!isBusy)
            {
                statusLabel2.Text = Module.bp<string>(285763612u);
            }
            // Post-download work runs on a BackgroundWorker so the UI thread stays responsive.
            // OnUpdateCompleted3 receives control when that work finishes.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += DelegateCache.FileFilters.ArchiveFolderTreeWork;
            worker.RunWorkerCompleted += OnUpdateCompleted3;
            worker.RunWorkerAsync();
        }
        catch (Exception ex)
        {
            // In busy mode the failure is logged and the flow continues through actionButton9, and
            // the progress controls are left as they are. Only interactive mode resets them.
            webClient = null;
            if (isBusy)
            {
                actionButton6.Enabled = true;
                logText = string.Concat(logText, Module.bn<string>(2152240971u), Environment.NewLine);
                actionButton9.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount5 = 0;
                progressBar2.Value = 0;
                bytesLabel.Text = Module.bo<string>(502520193u);
                speedLabel3.Text = Module.bq<string>(1143773315u);
                percentLabel2.Text = Module.bn<string>(3113728053u);
                messageLabel.Text = "";
                actionButton6.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Starts a download, or reuses an existing file, after a series of guards. Every exit must
    /// leave actionButton9 in a usable state.
    /// </summary>
    private void OnUpdateClicked3(object sender, EventArgs e)
    {
        try
        {
            // Refuses to begin while IsDownloading reports a transfer in progress.
            if (IsDownloading())
            {
                MessageBox.Show(Module.br<string>(1695865431u), Module.bq<string>(3116396660u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            UpdateElapsedTimer();
            // In busy mode, the first click after a resume only runs ResetState and clears
            // resumePending. If ResetState throws, the error is shown and the normal path
            // continues.
            if (isBusy && resumePending)
            {
                try
                {
                    ResetState();
                    resumePending = false;
                    return;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            ReadVersionInfo(Module.bo<string>(2853158055u));
            // Once ReadVersionInfo has run, busy mode skips the download when sourceUrl equals a
            // fixed value, and clicks cancelButton13 instead.
            if (isBusy && sourceUrl == Module.bn<string>(137145550u))
            {
                cancelButton13.PerformClick();
                return;
            }
            // From here every early return re-enables actionButton9. Only a download that has
            // started leaves the button disabled.
            actionButton9.Enabled = false;
            LoadConfig(Module.bn<string>(638185158u));
            // Handles the cache folder. A missing folder is created. A folder without the file is
            // recreated empty. A present file that IsDownloadNeeded says is current is reused.
            // Busy or paused runs wipe the folder silently. Otherwise the user chooses.
            if (!Directory.Exists(Path.Combine(Application.StartupPath, Module.bp<string>(3584607536u))))
            {
                Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bp<string>(3584607536u)));
            }
            else if (!File.Exists(string.Concat(Application.StartupPath, Module.bq<string>(1535609747u), fileName)))
            {
                Directory.Delete(Path.Combine(Application.StartupPath, Module.bp<string>(3584607536u)), true);
                Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bn<string>(2282126218u)));
            }
            else if (!IsDownloadNeeded(string.Concat(Application.StartupPath, Module.bo<string>(1401938677u), fileName), downloadUrl2))
            {
                // The existing file is still valid. Busy mode hands over to cancelButton13, and
                // interactive mode runs RunInstaller on the cached copy.
                actionButton9.Enabled = true;
                if (isBusy)
                {
                    cancelButton13.PerformClick();
                    return;
                }
                RunInstaller(Path.Combine(Application.StartupPath, Module.bn<string>(2282126218u)), fileName);
                return;
            }
            else if (isBusy || isPaused)
            {
                Directory.Delete(Path.Combine(Application.StartupPath, Module.bn<string>(2282126218u)), true);
                Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.br<string>(3341015506u)));
            }
            else
            {
                // Yes falls through to wipe the folder and download again. No runs the existing
                // file. Cancel, or closing the box, returns without any change.
                DialogResult answer = MessageBox.Show(string.Concat(Module.bn<string>(3183214102u), Environment.NewLine, Environment.NewLine, Module.bn<string>(4227354975u)), Module.bq<string>(1776456472u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (answer == DialogResult.No)
                {
                    actionButton9.Enabled = true;
                    RunInstaller(Path.Combine(Application.StartupPath, Module.bq<string>(3243889109u)), fileName);
                    return;
                }
                if (answer != DialogResult.Yes)
                {
                    actionButton9.Enabled = true;
                    return;
                }
                Directory.Delete(Path.Combine(Application.StartupPath, Module.br<string>(3341015506u)), true);
                Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bp<string>(3584607536u)));
            }
            // With no connection, busy mode first resets its state. The user is then offered the
            // option to start a program from the startup folder, and either answer ends the method
            // with actionButton9 enabled.
            if (!HasInternetConnection())
            {
                if (isBusy)
                {
                    ResetState();
                }
                if (MessageBox.Show(string.Concat(new string[] { Module.bp<string>(543880260u), Environment.NewLine, Environment.NewLine, Module.br<string>(4019778668u), Environment.NewLine, Environment.NewLine, Module.bo<string>(1067621909u), Environment.NewLine, Module.bo<string>(1404681057u), Environment.NewLine, Module.bo<string>(3149078713u), Environment.NewLine, Module.br<string>(2851372403u), Environment.NewLine, Module.bn<string>(1384194156u), Environment.NewLine, Module.bn<string>(3409845951u), Environment.NewLine, Module.bq<string>(1760227448u), Environment.NewLine, Module.bp<string>(1712344550u), Environment.NewLine, Environment.NewLine, Module.bn<string>(4017971759u) }), Module.bn<string>(3221956098u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    try
                    {
                        Process.Start(Path.Combine(Application.StartupPath, Module.bo<string>(170260210u)));
                        actionButton9.Enabled = true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        actionButton9.Enabled = true;
                    }
                    return;
                }
                actionButton9.Enabled = true;
                return;
            }
            // The URL is probed with TryDownloadData before any file is written. On failure, busy
            // mode logs and cancels, and interactive mode shows an error followed by an offer like
            // the offline one.
            if (!TryDownloadData(downloadUrl2))
            {
                if (isBusy)
                {
                    actionButton9.Enabled = true;
                    logText = string.Concat(logText, Module.bn<string>(3252155697u), Environment.NewLine);
                    cancelButton13.PerformClick();
                    return;
                }
                MessageBox.Show(string.Concat(Module.bn<string>(716377443u), Environment.NewLine, Environment.NewLine, Module.bo<string>(2511025225u)), Module.bp<string>(2662099131u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0, Module.bq<string>(143647063u));
                actionButton9.Enabled = true;
                if (MessageBox.Show(string.Concat(new string[] { Module.bo<string>(19968579u), Environment.NewLine, Environment.NewLine, Module.bq<string>(651227315u), Environment.NewLine, Module.br<string>(3732170972u), Environment.NewLine, Module.bq<string>(1194601039u), Environment.NewLine, Module.br<string>(2851372403u), Environment.NewLine, Module.bn<string>(1384194156u), Environment.NewLine, Module.bp<string>(3015878011u), Environment.NewLine, Module.bo<string>(4128168358u), Environment.NewLine, Module.bq<string>(822329055u), Environment.NewLine, Environment.NewLine, Module.br<string>(1674371961u) }), Module.bn<string>(3221956098u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    try
                    {
                        Process.Start(Path.Combine(Application.StartupPath, Module.bp<string>(4074523183u)));
                        actionButton9.Enabled = true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        actionButton9.Enabled = true;
                    }
                    return;
                }
                actionButton9.Enabled = true;
                return;
            }
            // The local variable and the webClient field refer to the same instance. The handlers
            // are attached before DownloadFileAsync so that progress and completion events reach
            // OnDownloadProgressChanged32 and OnDownloadCompleted32. The stopwatch starts just
            // before the request, so speed is measured from there.
            using (WebClient client = webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted32);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged32);
                stopwatch.Start();
                webClient.DownloadFileAsync(new Uri(downloadUrl2), string.Concat(Application.StartupPath, Module.bp<string>(3368450226u), fileName));
            }
        }
        catch (Exception ex)
        {
            // Clearing webClient keeps a failed start from looking like an active transfer. Busy
            // mode logs the failure and cancels; interactive mode shows the exception message.
            webClient = null;
            if (isBusy)
            {
                actionButton9.Enabled = true;
                logText = string.Concat(logText, Module.bn<string>(3252155697u), Environment.NewLine);
                cancelButton13.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            actionButton9.Enabled = true;
        }
    }

    /// <summary>
    /// Runs on each progress event and refreshes the labels from the running byte counts.
    /// </summary>
    private void OnDownloadProgressChanged32(object sender, DownloadProgressChangedEventArgs e)
    {
        // Average speed in KB per second since the stopwatch started. For example, 2,097,152 bytes
        // after 4 seconds gives 2048 / 4 = 512.
        speedLabel3.Text = string.Format(Module.bn<string>(294455189u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bo<string>(773072441u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
        // Both figures are in MB. For example, 5,242,880 bytes of 10,485,760 shows as 5 and 10.
        bytesLabel.Text = string.Format(Module.bp<string>(2063710100u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bn<string>(3482651661u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(3672494300u)));
        // Stored on every event for the completion size check. WebClient reports -1 here when the
        // server sends no length, and a file length never equals -1.
        totalBytes = e.TotalBytesToReceive;
    }
}
