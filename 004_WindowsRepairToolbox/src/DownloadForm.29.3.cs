/*
 * Runs a download-and-install flow inside a form: a click handler checks for a running download,
 * loads settings depending on whether the OS is 64-bit, decides whether an already saved file can
 * be reused, pre-checks the URL and then starts an asynchronous WebClient file download. While the
 * transfer runs, the progress handler fills the speed, percent and size labels and stores the
 * reported total size in totalBytes, which the completion handler later compares with the file
 * length on disk before calling RunInstaller. When isBusy is set, failures go into logText and a
 * button click is simulated instead of a dialog being shown.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form {
    /// <summary>
    /// Has the shape of an AsyncCompletedEventHandler. It tears down the finished transfer, reports
    /// a cancellation, and on a normal finish accepts the file only if its length matches
    /// totalBytes. Any exception, including a FileNotFoundException from FileInfo.Length when the
    /// file is missing, ends in the catch block below.
    /// </summary>
    private void OnDownloadCompleted25(object sender, AsyncCompletedEventArgs e) {
        try {
            // Clearing webClient and resetting the stopwatch lets the next download start fresh.
            // Reset stops the stopwatch and zeroes it, so the next speed reading counts from its
            // own start.
            this.webClient = null;
            this.stopwatch.Reset();
            this.progressBar2.Value = 0;
            this.actionButton2.Enabled = true;
            // A cancellation is split by connectivity: without a connection an error dialog is
            // shown, with one an information dialog is shown. Both branches remove leftover files
            // and call ResetState when isBusy is set.
            if (e.Cancelled && !this.HasInternetConnection()) {
                MessageBox.Show(Module.bn<string>(2501140739U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bp<string>(2181280528U))) {
                    File.Delete(Application.StartupPath + Module.bq<string>(1946662133U));
                }

                if (File.Exists(Application.StartupPath + Module.bn<string>(2568232196U))) {
                    File.Delete(Application.StartupPath + Module.br<string>(554028824U));
                }

                if (this.isBusy) {
                    this.ResetState();
                }
            } else if (e.Cancelled && this.HasInternetConnection()) {
                MessageBox.Show(Module.bn<string>(656522699U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.br<string>(158568242U))) {
                    File.Delete(Application.StartupPath + Module.bo<string>(1340505459U));
                }

                if (File.Exists(Application.StartupPath + Module.bq<string>(70865347U))) {
                    File.Delete(Application.StartupPath + Module.bp<string>(1132521858U));
                }

                if (this.isBusy) {
                    this.ResetState();
                }
            }

            // Labels go back to their idle text on every path through the try block, cancelled or
            // not.
            this.bytesLabel.Text = Module.bp<string>(175944494U);
            this.speedLabel3.Text = Module.bq<string>(1143773315U);
            this.percentLabel2.Text = Module.bp<string>(1589297073U);
            this.messageLabel.Text = "";
            if (!e.Cancelled) {
                // totalBytes holds the last TotalBytesToReceive seen by the progress handler. For
                // example, if the server reported 5,242,880 bytes and the file on disk is
                // 5,242,880 bytes, the file is accepted; if only 5,000,000 bytes arrived, the
                // partial files are deleted. WebClient reports -1 when the size is unknown, and
                // that value never matches a file length.
                if (new FileInfo(Application.StartupPath + Module.bp<string>(2181280528U)).Length == this.totalBytes) {
                    this.actionButton2.Enabled = true;
                    // When isBusy is not set the accepted file is handed to RunInstaller. When it
                    // is set, a click on cancelButton7 is simulated instead.
                    if (!this.isBusy) {
                        this.RunInstaller(Application.StartupPath + Module.br<string>(4136627322U), Module.br<string>(3824393703U));
                    } else {
                        this.cancelButton7.PerformClick();
                    }
                } else {
                    if (File.Exists(Application.StartupPath + Module.br<string>(158568242U))) {
                        File.Delete(Application.StartupPath + Module.bp<string>(2181280528U));
                    }

                    if (File.Exists(Application.StartupPath + Module.bn<string>(2568232196U))) {
                        File.Delete(Application.StartupPath + Module.br<string>(554028824U));
                    }

                    // With isBusy set, the size mismatch is only written to logText before
                    // cancelButton7 is clicked; otherwise the user sees an error dialog.
                    if (this.isBusy) {
                        this.actionButton2.Enabled = true;
                        this.messageLabel.Text = "";
                        this.logText = this.logText + Module.bo<string>(3458438149U) + Environment.NewLine;
                        this.cancelButton7.PerformClick();
                    } else {
                        MessageBox.Show(Module.bn<string>(1391975323U), Module.br<string>(2268349961U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }

                    this.progressBar2.Value = 0;
                    this.actionButton2.Enabled = true;
                    this.bytesLabel.Text = Module.br<string>(3923652412U);
                    this.speedLabel3.Text = Module.bq<string>(1143773315U);
                    this.percentLabel2.Text = Module.bo<string>(1928096644U);
                    this.messageLabel.Text = "";
                }
            }
        } catch (Exception ex) {
            // In the catch block the same isBusy split applies: log and click cancelButton7, or
            // show the exception message and reset the progress bar and labels.
            this.webClient = null;
            if (this.isBusy) {
                this.actionButton2.Enabled = true;
                this.logText = this.logText + Module.bq<string>(1768043267U) + Environment.NewLine;
                this.cancelButton7.PerformClick();
            } else {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.progressBar2.Value = 0;
                this.actionButton2.Enabled = true;
                this.bytesLabel.Text = Module.bo<string>(502520193U);
                this.speedLabel3.Text = Module.br<string>(3851750488U);
                this.percentLabel2.Text = Module.bp<string>(1589297073U);
                this.messageLabel.Text = "";
            }
        }
    }

    /// <summary>
    /// Starts a download, reuses a saved file or aborts, depending on state and on user answers.
    /// cancelButton7 is disabled below and stays disabled while the download runs. Every exit after
    /// that point, including the catch block, re-enables it.
    /// </summary>
    private void OnUpdateClick2(object sender, EventArgs e) {
        try {
            // A second click during a transfer only shows a warning, so a running webClient is
            // never replaced.
            if (this.IsDownloading()) {
                MessageBox.Show(Module.bo<string>(256650760U), Module.bq<string>(3116396660U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            this.UpdateElapsedTimer();
            // With isBusy and resumePending both set, the click only resets state, clears the flag
            // and returns. If ResetState throws, the message is shown and the click goes on to the
            // normal path.
            if (this.isBusy && this.resumePending) {
                try {
                    this.ResetState();
                    this.resumePending = false;
                    return;
                } catch (Exception ex) {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            this.ReadVersionInfo(Module.br<string>(1386378729U));
            // With isBusy set, a sourceUrl equal to a specific Module string ends the flow by
            // clicking closeButton7 before anything is downloaded.
            if (this.isBusy && sourceUrl == Module.bq<string>(1211427449U)) {
                this.closeButton7.PerformClick();
                return;
            }

            this.cancelButton7.Enabled = false;
            // The two branches are built the same way. They differ in the LoadConfig argument and
            // in the path strings used, chosen by whether the OS is 64-bit.
            if (!Environment.Is64BitOperatingSystem) {
                this.LoadConfig(Module.br<string>(2368379742U));
                if (Directory.Exists(Application.StartupPath + Module.bn<string>(263330521U))) {
                    if (File.Exists(Application.StartupPath + Module.bq<string>(122887843U) + this.fileName)) {
                        // An existing saved file is checked against downloadUrl2 by
                        // IsDownloadNeeded. If a download is needed, the folder is wiped and
                        // recreated, which is done silently when isBusy or isPaused is set.
                        if (this.IsDownloadNeeded(Application.StartupPath + Module.br<string>(3123349944U) + this.fileName, this.downloadUrl2)) {
                            if (this.isBusy || this.isPaused) {
                                Directory.Delete(Application.StartupPath + Module.br<string>(286356399U), true);
                                Directory.CreateDirectory(Application.StartupPath + Module.bn<string>(263330521U));
                            } else {
                                // Yes wipes the folder and downloads again, No runs the existing
                                // file through RunInstaller, and Cancel or closing the dialog
                                // aborts.
                                DialogResult answer = MessageBox.Show(
                                    Module.bq<string>(1441471425U) + Environment.NewLine + Environment.NewLine + Module.br<string>(1156601001U),
                                    Module.bo<string>(1085448774U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                                if (answer == DialogResult.No) {
                                    this.cancelButton7.Enabled = true;
                                    this.RunInstaller(Application.StartupPath + Module.bq<string>(683386670U), this.fileName);
                                    return;
                                }

                                if (answer != DialogResult.Yes) {
                                    this.cancelButton7.Enabled = true;
                                    return;
                                }

                                Directory.Delete(Application.StartupPath + Module.br<string>(286356399U), true);
                                Directory.CreateDirectory(Application.StartupPath + Module.bn<string>(263330521U));
                            }
                        } else {
                            // The saved file is still current, so no download happens: isBusy
                            // clicks closeButton7, otherwise the file is installed directly.
                            this.cancelButton7.Enabled = true;
                            if (this.isBusy) {
                                this.closeButton7.PerformClick();
                            } else {
                                this.RunInstaller(Application.StartupPath + Module.bq<string>(683386670U), this.fileName);
                            }

                            return;
                        }
                    } else {
                        Directory.Delete(Application.StartupPath + Module.bp<string>(4049134061U), true);
                        Directory.CreateDirectory(Application.StartupPath + Module.bn<string>(263330521U));
                    }
                } else {
                    Directory.CreateDirectory(Application.StartupPath + Module.bp<string>(4049134061U));
                }
            } else {
                this.LoadConfig(Module.bn<string>(104170744U));
                if (Directory.Exists(Application.StartupPath + Module.bp<string>(4049134061U))) {
                    if (File.Exists(Application.StartupPath + Module.br<string>(3123349944U) + this.fileName)) {
                        if (this.IsDownloadNeeded(Application.StartupPath + Module.bp<string>(2610670498U) + this.fileName, this.downloadUrl2)) {
                            if (this.isBusy || this.isPaused) {
                                Directory.Delete(Application.StartupPath + Module.br<string>(286356399U), true);
                                Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(683386670U));
                            } else {
                                DialogResult answer = MessageBox.Show(
                                    Module.bp<string>(3202514884U) + Environment.NewLine + Environment.NewLine + Module.bq<string>(2438909440U),
                                    Module.bp<string>(1479477955U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                                if (answer == DialogResult.No) {
                                    this.cancelButton7.Enabled = true;
                                    this.RunInstaller(Application.StartupPath + Module.bo<string>(499503296U), this.fileName);
                                    return;
                                }

                                if (answer != DialogResult.Yes) {
                                    this.cancelButton7.Enabled = true;
                                    return;
                                }

                                Directory.Delete(Application.StartupPath + Module.br<string>(286356399U), true);
                                Directory.CreateDirectory(Application.StartupPath + Module.br<string>(286356399U));
                            }
                        } else {
                            this.cancelButton7.Enabled = true;
                            if (this.isBusy) {
                                this.closeButton7.PerformClick();
                            } else {
                                this.RunInstaller(Application.StartupPath + Module.bp<string>(4049134061U), this.fileName);
                            }

                            return;
                        }
                    } else {
                        Directory.Delete(Application.StartupPath + Module.bp<string>(4049134061U), true);
                        Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(499503296U));
                    }
                } else {
                    Directory.CreateDirectory(Application.StartupPath + Module.br<string>(286356399U));
                }
            }

            // TryDownloadData acts as a pre-check on downloadUrl2 before the real transfer starts.
            // If it fails, the user gets a dialog, or with isBusy set the failure is logged and
            // closeButton7 is clicked.
            if (!this.TryDownloadData(this.downloadUrl2)) {
                if (!this.isBusy) {
                    MessageBox.Show(
                        Module.bp<string>(1162042295U) + Environment.NewLine + Environment.NewLine + Module.bq<string>(838558079U),
                        Module.bp<string>(2662099131U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1,
                        default(MessageBoxOptions), Module.bq<string>(1879605385U));
                    this.cancelButton7.Enabled = true;
                    return;
                }

                this.cancelButton7.Enabled = true;
                this.logText = this.logText + Module.br<string>(2296477818U) + Environment.NewLine;
                this.closeButton7.PerformClick();
                return;
            }

            // Handlers are attached before DownloadFileAsync so that no event is missed. The
            // stopwatch starts just before the request, so speed is measured from that point.
            // DownloadFileAsync returns at once and the handlers run later.
            this.webClient = new WebClient();
            this.webClient.DownloadFileCompleted += this.HandleOperationCompleted;
            this.webClient.DownloadProgressChanged += this.OnDownloadProgressChanged23;
            this.stopwatch.Start();
            this.webClient.DownloadFileAsync(new Uri(this.downloadUrl2), Application.StartupPath + Module.bp<string>(4033909579U));
        } catch (Exception ex) {
            this.webClient = null;
            if (this.isBusy) {
                this.cancelButton7.Enabled = true;
                this.logText = this.logText + Module.bo<string>(1736666523U) + Environment.NewLine;
                this.closeButton7.PerformClick();
            } else {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            this.cancelButton7.Enabled = true;
        }
    }

    /// <summary>
    /// Speed is bytes divided by 1024 and by the elapsed seconds: 2,048,000 bytes after 4 s gives
    /// 2000 / 4 = 500. Sizes are divided by 1024 twice, so 5,242,880 bytes shows as 5.
    /// </summary>
    private void OnDownloadProgressChanged23(object sender, DownloadProgressChangedEventArgs e) {
        this.speedLabel3.Text = string.Format(Module.bn<string>(294455189U),
            (e.BytesReceived / 1024d / this.stopwatch.Elapsed.TotalSeconds).ToString(Module.bn<string>(4042620944U)));
        // ProgressPercentage is the value WebClient computes from received and total bytes,
        // normally in the bar's default range of 0 to 100.
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.br<string>(2142521594U);
        this.bytesLabel.Text = string.Format(Module.bp<string>(2063710100U),
            (e.BytesReceived / 1024d / 1024d).ToString(Module.bn<string>(3482651661U)),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(3672494300U)));
        // The completion handler reads this field as the expected file length, so it must hold the
        // size from the last progress event.
        this.totalBytes = e.TotalBytesToReceive;
    }
}
