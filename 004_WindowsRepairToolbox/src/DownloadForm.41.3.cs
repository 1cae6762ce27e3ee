/*
 * Starts a file download from a start click, or reuses a file already in a folder beside the
 * executable. Progress and the result are reported back to the form's controls. The start handler
 * picks one of two configurations by operating-system bitness through LoadConfig, then reads
 * fileName and downloadUrl2. It then either runs the existing file through RunInstaller, or clears
 * the folder and calls WebClient.DownloadFileAsync. Progress updates record totalBytes, which the
 * completion handler checks against the size of the file on disk. On a size mismatch the
 * completion handler clicks start again, up to two times; on success it hands off to a
 * BackgroundWorker. The shared flags isBusy, isPaused and resumePending decide between showing
 * message boxes and appending to logText, then cancelling through cancelButton2.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs on each start click. Every path that returns after startButton7 is disabled either
    /// enables it again or clicks cancelButton2. The exception is the path that starts the
    /// download, which leaves the button disabled until the completion handler enables it.
    /// </summary>
    private void HandleStartClick2(object sender, EventArgs e)
    {
        try
        {
            // When IsDownloading reports a transfer in progress, only a warning is shown, so a
            // second transfer is never started over the first.
            if (IsDownloading())
            {
                _ = MessageBox.Show(Module.bq<string>(1121520630u), Module.bq<string>(3116396660u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            UpdateElapsedTimer();

            // When busy with a resume pending, ResetState runs and the flag is cleared before
            // returning. If ResetState throws, the error is shown and the click carries on into
            // the normal flow.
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
                    _ = MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            ReadVersionInfo(Module.br<string>(4261283026u));

            // While busy, a sourceUrl equal to this fixed value ends the pass by cancelling
            // instead of downloading.
            if (isBusy && sourceUrl == Module.br<string>(2895146470u))
            {
                cancelButton2.PerformClick();
                return;
            }

            // Disabled here so repeated clicks cannot start a second pass while the checks and
            // download below run.
            startButton7.Enabled = false;

            // The 32-bit branch; the 64-bit branch below follows the same decision tree with a
            // different configuration.
            if (!Environment.Is64BitOperatingSystem)
            {
                LoadConfig(Module.bp<string>(3398109732u));

                if (Directory.Exists(Path.Combine(Application.StartupPath, Module.bo<string>(239784007u))))
                {
                    if (File.Exists(Application.StartupPath + Module.bq<string>(4029354131u) + fileName))
                    {
                        // IsDownloadNeeded returning false means the existing file is kept. It is
                        // installed when not busy; when busy, the pass is cancelled instead.
                        if (!IsDownloadNeeded(Application.StartupPath + Module.bq<string>(4029354131u) + fileName, downloadUrl2))
                        {
                            startButton7.Enabled = true;
                            if (!isBusy)
                            {
                                RunInstaller(Path.Combine(Application.StartupPath, Module.bn<string>(2400530022u)), fileName);
                            }
                            else
                            {
                                cancelButton2.PerformClick();
                            }
                            return;
                        }

                        // Interactive case, used only when neither busy nor paused. No installs
                        // the existing file, Yes falls through to wipe the folder and download,
                        // and Cancel or closing the box just re-enables the button.
                        if (!isBusy && !isPaused)
                        {
                            DialogResult answer = MessageBox.Show(Module.br<string>(1390282254u) + Environment.NewLine + Environment.NewLine + Module.bo<string>(2023674446u), Module.br<string>(437581761u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (answer == DialogResult.No)
                            {
                                startButton7.Enabled = true;
                                RunInstaller(Path.Combine(Application.StartupPath, Module.bn<string>(2400530022u)), fileName);
                                return;
                            }
                            if (answer != DialogResult.Yes)
                            {
                                startButton7.Enabled = true;
                                return;
                            }
                            // The folder is deleted recursively and then recreated, so the
                            // download below writes into an empty folder.
                            Directory.Delete(Path.Combine(Application.StartupPath, Module.br<string>(2981505886u)), true);
                            Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bo<string>(239784007u)));
                        }
                        else
                        {
                            Directory.Delete(Path.Combine(Application.StartupPath, Module.br<string>(2981505886u)), true);
                            Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bq<string>(1189473457u)));
                        }
                    }
                    else
                    {
                        Directory.Delete(Path.Combine(Application.StartupPath, Module.br<string>(2981505886u)), true);
                        Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.br<string>(2981505886u)));
                    }
                }
                else
                {
                    // No folder yet, so one is created for the download target.
                    Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bp<string>(3904178388u)));
                }
            }
            else
            {
                LoadConfig(Module.bo<string>(918975985u));

                if (Directory.Exists(Path.Combine(Application.StartupPath, Module.br<string>(2981505886u))))
                {
                    if (File.Exists(Application.StartupPath + Module.bp<string>(151901106u) + fileName))
                    {
                        // Here the condition is the reverse of the 32-bit branch. A needed
                        // download leads to the prompt or the wipe, and the else branch reuses the
                        // existing file.
                        if (IsDownloadNeeded(Application.StartupPath + Module.bq<string>(4029354131u) + fileName, downloadUrl2))
                        {
                            if (!isBusy && !isPaused)
                            {
                                DialogResult answer = MessageBox.Show(Module.br<string>(1390282254u) + Environment.NewLine + Environment.NewLine + Module.bo<string>(2023674446u), Module.bp<string>(1479477955u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                                if (answer == DialogResult.No)
                                {
                                    startButton7.Enabled = true;
                                    RunInstaller(Path.Combine(Application.StartupPath, Module.bo<string>(239784007u)), fileName);
                                    return;
                                }
                                if (answer != DialogResult.Yes)
                                {
                                    startButton7.Enabled = true;
                                    return;
                                }
                                Directory.Delete(Path.Combine(Application.StartupPath, Module.bn<string>(2400530022u)), true);
                                Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bn<string>(2400530022u)));
                            }
                            else
                            {
                                Directory.Delete(Path.Combine(Application.StartupPath, Module.bp<string>(3904178388u)), true);
                                Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bn<string>(2400530022u)));
                            }
                        }
                        else
                        {
                            startButton7.Enabled = true;
                            if (!isBusy)
                            {
                                RunInstaller(Path.Combine(Application.StartupPath, Module.bq<string>(1189473457u)), fileName);
                            }
                            else
                            {
                                cancelButton2.PerformClick();
                            }
                            return;
                        }
                    }
                    else
                    {
                        Directory.Delete(Path.Combine(Application.StartupPath, Module.bn<string>(2400530022u)), true);
                        Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bo<string>(239784007u)));
                    }
                }
                else
                {
                    Directory.CreateDirectory(Path.Combine(Application.StartupPath, Module.bo<string>(239784007u)));
                }
            }

            // The download starts only when TryDownloadData(downloadUrl2) returns true; otherwise
            // control falls to the failure handling below.
            if (TryDownloadData(downloadUrl2))
            {
                using (webClient = new WebClient())
                {
                    // Handlers are attached before DownloadFileAsync is called, so no progress or
                    // completion event is raised before they are in place.
                    webClient.DownloadFileCompleted += OnDownloadCompleted36;
                    webClient.DownloadProgressChanged += OnDownloadProgressChanged37;
                    // Started just before the request, so the speed shown by the progress handler
                    // counts time from this point.
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(downloadUrl2), Path.Combine(Application.StartupPath, Module.br<string>(133556783u)));
                }
                return;
            }

            // Failure while busy: a line is appended to logText and the cancel button is clicked,
            // with no dialog.
            if (isBusy)
            {
                startButton7.Enabled = true;
                logText = logText + Module.bq<string>(3121225549u) + Environment.NewLine;
                cancelButton2.PerformClick();
                return;
            }

            // Failure when not busy: an error dialog is shown and the button is enabled again for
            // another try.
            _ = MessageBox.Show(Module.br<string>(1937755325u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(4164725024u), Module.bo<string>(1550859118u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(4088893753u));
            startButton7.Enabled = true;
        }
        catch (Exception ex)
        {
            // Any exception drops the webClient reference. It is then reported by log line and
            // cancel when busy, or by dialog otherwise, and the button is always re-enabled.
            webClient = null;
            if (isBusy)
            {
                startButton7.Enabled = true;
                logText = logText + Module.bq<string>(3121225549u) + Environment.NewLine;
                cancelButton2.PerformClick();
            }
            else
            {
                _ = MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            startButton7.Enabled = true;
        }
    }

    /// <summary>
    /// Updates the speed, percentage and size labels. Speed is bytes received divided by 1024 and
    /// by the stopwatch's elapsed seconds; for example, 2,097,152 bytes after 4 seconds gives 512.
    /// Because the arithmetic is double, zero elapsed time yields infinity or NaN rather than an
    /// exception.
    /// </summary>
    private void OnDownloadProgressChanged37(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel3.Text = string.Format(Module.br<string>(42121179u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bo<string>(773072441u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
        // Sizes are shown in megabytes, bytes divided by 1024 twice, so 5,242,880 bytes shows as
        // 5.
        bytesLabel.Text = string.Format(Module.bo<string>(3353673095u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bo<string>(3672494300u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(2989800290u)));
        // Kept for the completion handler. WebClient reports -1 here when the server sends no
        // length, which makes that handler skip its size check.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Runs when DownloadFileAsync ends. An error ending also arrives with Cancelled false, so it
    /// takes the same path as success and relies on the size check or the catch block.
    /// </summary>
    private void OnDownloadCompleted36(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Reset so the next start measures speed from zero rather than adding to this
            // transfer's time.
            stopwatch.Reset();
            webClient = null;

            if (!e.Cancelled)
            {
                // The size check applies only when the total is known. For example, an expected
                // 10,485,760 bytes against 9,000,000 on disk counts as incomplete.
                if (totalBytes >= 0 && new FileInfo(Path.Combine(Application.StartupPath, Module.bq<string>(2972376494u))).Length != totalBytes)
                {
                    // retryCount9 values 0 and 1 allow a retry, so one download gets at most two
                    // automatic retries before giving up.
                    if (retryCount9 < 2)
                    {
                        retryCount9++;
                        if (Directory.Exists(Path.Combine(Application.StartupPath, Module.bq<string>(1189473457u))))
                        {
                            Directory.Delete(Path.Combine(Application.StartupPath, Module.bp<string>(3904178388u)), true);
                        }
                        messageLabel.Text = Module.bq<string>(2518312203u);
                        startButton7.Enabled = true;
                        // The button is enabled just long enough for PerformClick to take effect,
                        // because WinForms ignores PerformClick on a disabled button. It is then
                        // disabled again.
                        startButton7.PerformClick();
                        startButton7.Enabled = false;
                        return;
                    }

                    // Retries are used up: the folder is removed and the failure is reported by
                    // log and cancel or by dialog. The counter and labels are then reset so the
                    // next manual start begins from zero.
                    if (Directory.Exists(Path.Combine(Application.StartupPath, Module.bn<string>(2400530022u))))
                    {
                        Directory.Delete(Path.Combine(Application.StartupPath, Module.bo<string>(239784007u)), true);
                    }

                    if (isBusy)
                    {
                        startButton7.Enabled = true;
                        messageLabel.Text = "";
                        logText = logText + Module.bn<string>(711752098u) + Environment.NewLine;
                        cancelButton2.PerformClick();
                    }
                    else
                    {
                        _ = MessageBox.Show(Module.bo<string>(3845411961u), Module.bq<string>(3771929888u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }

                    retryCount9 = 0;
                    progressBar2.Value = 0;
                    bytesLabel.Text = Module.bq<string>(176105111u);
                    speedLabel3.Text = Module.br<string>(3851750488u);
                    percentLabel2.Text = Module.bp<string>(1589297073u);
                    messageLabel.Text = "";
                    startButton7.Enabled = true;
                    return;
                }

                if (!isBusy)
                {
                    statusLabel2.Text = Module.bp<string>(285763612u);
                }

                // The size matched or was unknown, so follow-up work runs off the UI thread in
                // ExtractFoldersWork. HandleVerifyCompleted2 receives its result.
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += DelegateCache.FileFilters.ExtractFoldersWork;
                worker.RunWorkerCompleted += HandleVerifyCompleted2;
                worker.RunWorkerAsync();
                return;
            }

            // Cancelled path. Both connection checks must pass before the first message is shown;
            // a failed first check leads to the other message.
            if (HasInternetConnection())
            {
                if (HasInternetConnection())
                {
                    _ = MessageBox.Show(Module.bq<string>(1553332236u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    // The partial download is deleted when present, so a later start does not
                    // treat it as an existing file.
                    if (File.Exists(Path.Combine(Application.StartupPath, Module.bn<string>(3962578521u))))
                    {
                        File.Delete(Path.Combine(Application.StartupPath, Module.bn<string>(3962578521u)));
                    }
                    progressBar2.Value = 0;
                    bytesLabel.Text = Module.br<string>(3923652412u);
                    speedLabel3.Text = Module.bp<string>(4051408322u);
                    percentLabel2.Text = Module.br<string>(3761873083u);
                    messageLabel.Text = "";
                    // ResetState runs only when busy; the labels and button are restored in either
                    // case.
                    if (isBusy)
                    {
                        ResetState();
                    }
                    startButton7.Enabled = true;
                }
            }
            else
            {
                _ = MessageBox.Show(Module.bq<string>(146335300u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Path.Combine(Application.StartupPath, Module.bn<string>(3962578521u))))
                {
                    File.Delete(Path.Combine(Application.StartupPath, Module.bq<string>(2972376494u)));
                }
                progressBar2.Value = 0;
                bytesLabel.Text = Module.bp<string>(175944494u);
                speedLabel3.Text = Module.bo<string>(971633029u);
                percentLabel2.Text = Module.bo<string>(1928096644u);
                messageLabel.Text = "";
                if (isBusy)
                {
                    ResetState();
                }
                startButton7.Enabled = true;
            }
        }
        catch (Exception ex)
        {
            // An exception here clears the webClient reference and is reported by dialog when
            // idle, or by log line and cancel when busy. The counter and progress labels are then
            // reset exactly as after used-up retries.
            webClient = null;
            if (!isBusy)
            {
                _ = MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                startButton7.Enabled = true;
                logText = logText + Module.bp<string>(2978606264u) + Environment.NewLine;
                cancelButton2.PerformClick();
            }
            retryCount9 = 0;
            progressBar2.Value = 0;
            bytesLabel.Text = Module.bn<string>(106565336u);
            speedLabel3.Text = Module.bq<string>(1143773315u);
            percentLabel2.Text = Module.bn<string>(3113728053u);
            messageLabel.Text = "";
            startButton7.Enabled = true;
        }
    }
}
