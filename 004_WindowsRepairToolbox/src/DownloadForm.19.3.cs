/*
 * Downloads a file into a folder under the application's startup path and then processes it, all
 * driven from this form. The start handler decides whether the existing folder is wiped, kept or
 * reused, asking the user only when no automated mode is set, and then starts an asynchronous
 * WebClient download. The progress handler refreshes the labels and records the expected size in
 * totalBytes. The completion handler compares the file length with that size and then starts a
 * background step, retries, or gives up. The stopwatch, webClient, totalBytes and retryCount3 are
 * shared, and isBusy swaps message boxes for log text and programmatic button clicks.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Net;

public partial class DownloadForm : Form
{
    private void OnDownloadCompleted17(object sender, AsyncCompletedEventArgs e)
    {
        // Every outcome resets the controls and re-enables actionButton7 so another attempt can be
        // started.
        try
        {
            // Stopped here so the last speed reading is not skewed by time spent handling
            // completion.
            stopwatch.Stop();
            webClient = null;

            // A cancelled download is split by connectivity, so an offline cancel shows a
            // different message and an error icon. Both branches discard the partial file and
            // reset the labels.
            if (e.Cancelled && !HasInternetConnection())
            {
                MessageBox.Show(Module.bn<string>(2501140739u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Path.Combine(Application.StartupPath, Module.bq<string>(3903952533u))))
                {
                    File.Delete(Path.Combine(Application.StartupPath, Module.bn<string>(1905802058u)));
                }

                progressBar2.Value = 0;
                bytesLabel.Text = Module.bo<string>(502520193u);
                speedLabel3.Text = Module.bo<string>(971633029u);
                percentLabel2.Text = Module.br<string>(3761873083u);
                messageLabel.Text = "";
                // In automated mode the shared state is reset so the run can go on without a
                // half-finished download.
                if (isBusy)
                {
                    ResetState();
                }

                actionButton7.Enabled = true;
            }
            else if (e.Cancelled && HasInternetConnection())
            {
                MessageBox.Show(Module.bn<string>(656522699u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Path.Combine(Application.StartupPath, Module.bo<string>(2883600147u))))
                {
                    File.Delete(Path.Combine(Application.StartupPath, Module.bo<string>(2883600147u)));
                }

                progressBar2.Value = 0;
                bytesLabel.Text = Module.bq<string>(176105111u);
                speedLabel3.Text = Module.bq<string>(1143773315u);
                percentLabel2.Text = Module.bn<string>(3113728053u);
                messageLabel.Text = "";
                if (isBusy)
                {
                    ResetState();
                }

                actionButton7.Enabled = true;
            }

            // This is checked separately from the cancel branches above, so a cancelled download
            // never reaches the size check. A download that failed with an error is not cancelled
            // and still reaches it. If the file is missing, FileInfo.Length throws and the catch
            // block reports the problem.
            if (!e.Cancelled)
            {
                // A matching size counts as a complete download. totalBytes holds the last
                // TotalBytesToReceive that the progress handler saw. WebClient reports -1 when the
                // size is unknown, and that makes this comparison fail.
                if (new FileInfo(Path.Combine(Application.StartupPath, Module.bo<string>(2883600147u))).Length == totalBytes)
                {
                    if (!isBusy)
                    {
                        statusLabel2.Text = Module.br<string>(2952976438u);
                    }

                    // The follow-up work runs off the UI thread. HandleVerifyCompleted picks up
                    // when it finishes.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += DelegateCache.FileFilters.ExtractEntriesToTemp;
                    worker.RunWorkerCompleted += HandleVerifyCompleted;
                    worker.RunWorkerAsync();
                }
                else if (retryCount3 < 2)
                {
                    retryCount3++;
                    // The download folder is removed so the restarted attempt begins from an empty
                    // state.
                    if (Directory.Exists(Path.Combine(Application.StartupPath, Module.br<string>(1382860740u))))
                    {
                        Directory.Delete(Path.Combine(Application.StartupPath, Module.bo<string>(3163888681u)), true);
                    }

                    messageLabel.Text = Module.bq<string>(1544321645u);
                    // PerformClick raises Click only on an enabled button, so the button is
                    // enabled briefly and then disabled again to block user clicks during the
                    // retry.
                    actionButton7.Enabled = true;
                    actionButton7.PerformClick();
                    actionButton7.Enabled = false;
                }
                else
                {
                    if (Directory.Exists(Path.Combine(Application.StartupPath, Module.bq<string>(1859443551u))))
                    {
                        Directory.Delete(Path.Combine(Application.StartupPath, Module.bo<string>(3163888681u)), true);
                    }

                    // Automated mode logs the failure and triggers the cancel button instead of
                    // showing a dialog.
                    if (isBusy)
                    {
                        actionButton7.Enabled = true;
                        messageLabel.Text = "";
                        logText = logText + Module.bq<string>(3568967486u) + Environment.NewLine;
                        cancelButton3.PerformClick();
                    }
                    else
                    {
                        MessageBox.Show(Module.bq<string>(1158807567u), Module.br<string>(2268349961u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }

                    // The retry counter is cleared so a later manual start gets its full two
                    // retries again.
                    retryCount3 = 0;
                    progressBar2.Value = 0;
                    bytesLabel.Text = Module.bp<string>(175944494u);
                    speedLabel3.Text = Module.bq<string>(1143773315u);
                    percentLabel2.Text = Module.bo<string>(1928096644u);
                    messageLabel.Text = "";
                    actionButton7.Enabled = true;
                }
            }
        }
        catch (Exception exc)
        {
            // The client is dropped so IsDownloading-style checks do not see a finished download
            // as still running.
            webClient = null;
            if (isBusy)
            {
                actionButton7.Enabled = true;
                logText = logText + Module.bo<string>(4140647024u) + Environment.NewLine;
                cancelButton3.PerformClick();
            }
            else
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount3 = 0;
                progressBar2.Value = 0;
                bytesLabel.Text = Module.bn<string>(106565336u);
                actionButton7.Enabled = true;
                speedLabel3.Text = Module.bp<string>(4051408322u);
                percentLabel2.Text = Module.bo<string>(1928096644u);
                messageLabel.Text = "";
            }
        }
    }

    private void OnStartClick2(object sender, EventArgs e)
    {
        try
        {
            // Refuses to start a second download while one is in progress.
            if (IsDownloading())
            {
                MessageBox.Show(Module.bq<string>(1121520630u), Module.bn<string>(3371103955u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            UpdateElapsedTimer();
            // A pending resume in automated mode only resets state and returns. If the reset
            // throws, the error is shown and the method falls through to a normal start.
            if (isBusy && resumePending)
            {
                try
                {
                    ResetState();
                    resumePending = false;
                    return;
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            ReadVersionInfo(Module.bo<string>(4237870533u));
            // In automated mode a matching source value closes the form instead of downloading.
            if (isBusy && sourceUrl == Module.bp<string>(568991244u))
            {
                closeButton2.PerformClick();
                return;
            }

            // The cancel button is disabled while the folder is prepared, and each later failure
            // or early exit that is handled re-enables it.
            cancelButton3.Enabled = false;
            LoadConfig(Module.bp<string>(2831376330u));
            // A folder without the expected file is treated as stale and recreated empty.
            if (Directory.Exists(Path.Combine(Application.StartupPath, Module.br<string>(1778321322u))))
            {
                if (!File.Exists(Application.StartupPath + Module.bp<string>(4034977175u) + fileName))
                {
                    Directory.Delete(Path.Combine(Application.StartupPath, Module.bn<string>(2783165826u)), true);
                    Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bq<string>(4278614061u)));
                }
                else if (!IsDownloadNeeded(Application.StartupPath + Module.br<string>(4277298717u) + fileName, downloadUrl2))
                {
                    cancelButton3.Enabled = true;
                    if (isBusy)
                    {
                        closeButton2.PerformClick();
                    }
                    else
                    {
                        RunInstaller(Path.Combine(Application.StartupPath, Module.bp<string>(2776466771u)), fileName);
                    }

                    return;
                }
                else if (isBusy || isPaused)
                {
                    Directory.Delete(Path.Combine(Application.StartupPath, Module.br<string>(1778321322u)), true);
                    Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.br<string>(1778321322u)));
                }
                else
                {
                    // Yes re-downloads, No runs the existing installer, and Cancel, or closing the
                    // dialog, aborts with nothing changed.
                    DialogResult answer = MessageBox.Show(string.Concat(Module.bo<string>(3617780471u), Environment.NewLine, Environment.NewLine, Module.bn<string>(4227354975u)), Module.bo<string>(1085448774u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        cancelButton3.Enabled = true;
                        RunInstaller(Path.Combine(Application.StartupPath, Module.bq<string>(487344008u)), fileName);
                        return;
                    }

                    if (answer != DialogResult.Yes)
                    {
                        cancelButton3.Enabled = true;
                        return;
                    }

                    Directory.Delete(Path.Combine(Application.StartupPath, Module.bq<string>(4278614061u)), true);
                    Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bp<string>(2206391512u)));
                }
            }
            else
            {
                Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.br<string>(1778321322u)));
            }

            // A failed pre-check stops here before any client is created.
            if (!TryDownloadData(downloadUrl2))
            {
                if (isBusy)
                {
                    cancelButton3.Enabled = true;
                    logText = logText + Module.bn<string>(3005716784u) + Environment.NewLine;
                    closeButton2.PerformClick();
                }
                else
                {
                    // The final argument is the help file path, which adds a Help button to the
                    // dialog.
                    MessageBox.Show(string.Concat(Module.bo<string>(3263854570u), Environment.NewLine, Environment.NewLine, Module.bq<string>(838558079u)), Module.bo<string>(1550859118u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(3561450360u));
                    cancelButton3.Enabled = true;
                }

                return;
            }

            // The client is kept in the webClient field so that other handlers can tell a download
            // is running. The stopwatch starts just before the transfer so that speed is measured
            // from this point.
            using (webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += OnDownloadCompleted18;
                webClient.DownloadProgressChanged += OnDownloadProgressChanged14;
                stopwatch.Start();
                webClient.DownloadFileAsync(new Uri(downloadUrl2), Path.Combine(Application.StartupPath, Module.bn<string>(3124120588u)));
            }
        }
        catch (Exception exc)
        {
            webClient = null;
            if (isBusy)
            {
                cancelButton3.Enabled = true;
                logText = logText + Module.bo<string>(369506393u) + Environment.NewLine;
                closeButton2.PerformClick();
            }
            else
            {
                MessageBox.Show(exc.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            // Re-enabled on every failure path so the user is not left without a way to cancel or
            // close.
            cancelButton3.Enabled = true;
        }
    }

    private void OnDownloadProgressChanged14(object sender, DownloadProgressChangedEventArgs e)
    {
        // The speed is kilobytes divided by elapsed seconds. For example, 2,048,000 bytes after 4
        // s gives 2000 KB / 4 = 500 KB/s.
        speedLabel3.Text = string.Format(Module.bn<string>(294455189u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bn<string>(4042620944u)));
        progressBar2.Value = e.ProgressPercentage;
        // Byte counts are shown in mebibytes. For example, 5,242,880 received out of 10,485,760
        // gives 5 and 10 before formatting.
        bytesLabel.Text = string.Format(Module.br<string>(3671995678u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(2989800290u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.br<string>(3618069235u)));
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.br<string>(2142521594u);
        // The expected size is refreshed on every event, so the completion check uses the most
        // recent value the server reported.
        totalBytes = e.TotalBytesToReceive;
    }
}
