/*
 * Finishes an asynchronous download and decides what happens next. A cancelled transfer is
 * reported either as lost connectivity or as a user cancel, and the progress display is reset. A
 * finished transfer is accepted only if the file on disk is exactly totalBytes long. A short file
 * is retried by clicking the cancel button, with frameRateReading counting the attempts; once the
 * file is complete, a BackgroundWorker extracts it. Whenever isBusy is set, failures are appended
 * to logText and closeButton2 is clicked instead of showing a message box.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

public partial class DownloadForm : Form {
    private const string DownloadFileName = "[unreadable]";
    private const string CancelledFileName = "[unreadable]";
    private const string NoConnectionCheckFileName = "[unreadable]";
    private const string CancelledDeleteFileName = "[unreadable]";
    private const string ExtractFolderName = "[unreadable]";
    private const string RetryFolderName = "[unreadable]";

    private const string CancelledMessage = "[unreadable]";
    private const string NoConnectionMessage = "[unreadable]";
    private const string DownloadFailedMessage = "[unreadable]";
    private const string DownloadFailedCaption = "[unreadable]";
    private const string RetryMessage = "[unreadable]";
    private const string ExtractingStatus = "[unreadable]";
    private const string DownloadFailedLogLine = "[unreadable]";

    private const string ResetPercentText = "[unreadable]";
    private const string CancelledBytesText = "[unreadable]";
    private const string ResetSpeedText = "[unreadable]";
    private const string ResetBytesText = "[unreadable]";
    private const string NoConnectionSpeedText = "[unreadable]";
    private const string NoConnectionPercentText = "[unreadable]";
    private const string CancelledPercentText = "[unreadable]";
    private const string ErrorBytesText = "[unreadable]";
    private const string ErrorSpeedText = "[unreadable]";

    /// <summary>
    /// Handler for the download's completion event. The two cancelled branches and the
    /// not-cancelled block are checked one after another, so a cancelled download only resets the
    /// UI and never reaches the size check.
    /// </summary>
    private void OnDownloadCompleted18(object sender, AsyncCompletedEventArgs e) {
        try {
            stopwatch.Stop();
            // Both the normal path and the catch block clear webClient.
            webClient = null;

            // HasInternetConnection is evaluated separately in each condition, so it can run
            // twice. A cancellation with no connection is reported as a connectivity problem
            // rather than a user cancel.
            if (e.Cancelled && !HasInternetConnection()) {
                MessageBox.Show(NoConnectionMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Path.Combine(Application.StartupPath, NoConnectionCheckFileName))) {
                    File.Delete(Path.Combine(Application.StartupPath, CancelledFileName));
                }

                progressBar2.Value = 0;
                bytesLabel.Text = ResetBytesText;
                speedLabel3.Text = NoConnectionSpeedText;
                percentLabel2.Text = NoConnectionPercentText;
                messageLabel.Text = "";
                // ResetState runs only when isBusy is set.
                if (isBusy) {
                    ResetState();
                }

                cancelButton3.Enabled = true;
            } else if (e.Cancelled && HasInternetConnection()) {
                MessageBox.Show(CancelledMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Path.Combine(Application.StartupPath, CancelledFileName))) {
                    File.Delete(Path.Combine(Application.StartupPath, CancelledDeleteFileName));
                }

                progressBar2.Value = 0;
                bytesLabel.Text = CancelledBytesText;
                speedLabel3.Text = ResetSpeedText;
                percentLabel2.Text = CancelledPercentText;
                messageLabel.Text = "";
                if (isBusy) {
                    ResetState();
                }

                cancelButton3.Enabled = true;
            }

            if (!e.Cancelled) {
                // The length must equal totalBytes exactly; for example, with totalBytes 1000, a
                // 999-byte file counts as incomplete. If the file is missing, FileInfo.Length
                // throws, and the catch block handles it.
                if (new FileInfo(Path.Combine(Application.StartupPath, DownloadFileName)).Length != totalBytes) {
                    // frameRateReading works as a retry counter. With values 0 and 1 it is
                    // incremented and a retry is started, so the first two short files retry, and
                    // the third short file, seen with the value 2, is treated as a final failure.
                    // The counter is then set back to 0.
                    if (frameRateReading >= 2) {
                        if (Directory.Exists(Path.Combine(Application.StartupPath, ExtractFolderName))) {
                            Directory.Delete(Path.Combine(Application.StartupPath, ExtractFolderName), true);
                        }

                        // When isBusy is set, the failure is written to logText and the form is
                        // closed through closeButton2 rather than with a dialog.
                        if (isBusy) {
                            cancelButton3.Enabled = true;
                            messageLabel.Text = "";
                            logText = string.Concat(logText, DownloadFailedLogLine, Environment.NewLine);
                            closeButton2.PerformClick();
                        } else {
                            MessageBox.Show(DownloadFailedMessage, DownloadFailedCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }

                        frameRateReading = 0;
                        progressBar2.Value = 0;
                        bytesLabel.Text = ResetBytesText;
                        speedLabel3.Text = ResetSpeedText;
                        percentLabel2.Text = ResetPercentText;
                        messageLabel.Text = "";
                        cancelButton3.Enabled = true;
                    } else {
                        frameRateReading++;
                        if (Directory.Exists(Path.Combine(Application.StartupPath, ExtractFolderName))) {
                            Directory.Delete(Path.Combine(Application.StartupPath, RetryFolderName), true);
                        }

                        // The cancel button is enabled just long enough for PerformClick to raise
                        // its Click event. Button.PerformClick does nothing on a disabled button.
                        // The button is then disabled again.
                        messageLabel.Text = RetryMessage;
                        cancelButton3.Enabled = true;
                        cancelButton3.PerformClick();
                        cancelButton3.Enabled = false;
                    }
                } else {
                    // The status label is updated only when isBusy is not set.
                    if (!isBusy) {
                        statusLabel2.Text = ExtractingStatus;
                    }

                    // Extraction runs on a worker thread so the UI stays responsive.
                    // ExtractMatchingEntries does the work, and HandleSaveCompleted is called when
                    // it finishes.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += DelegateCache.FileFilters.ExtractMatchingEntries;
                    worker.RunWorkerCompleted += HandleSaveCompleted;
                    worker.RunWorkerAsync();
                }
            }
        } catch (Exception ex) {
            webClient = null;
            if (isBusy) {
                cancelButton3.Enabled = true;
                logText = string.Concat(logText, DownloadFailedLogLine, Environment.NewLine);
                closeButton2.PerformClick();
            } else {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                frameRateReading = 0;
                progressBar2.Value = 0;
                bytesLabel.Text = ErrorBytesText;
                speedLabel3.Text = ErrorSpeedText;
                percentLabel2.Text = ResetPercentText;
                messageLabel.Text = "";
                cancelButton3.Enabled = true;
            }
        }
    }
}
