/*
 * Finishes an asynchronous download. It stops the stopwatch, clears the WebClient reference, and
 * branches on whether the download was cancelled and whether a connection is available. A finished
 * download that matches the expected size goes to a BackgroundWorker, which runs OnPerformUpdate
 * and then OnInstallCompleted2. A size mismatch increments retryCount2 and clicks cancelButton20
 * from code until the count reaches two. After that, the progress display is reset. Failures
 * either go to logText and a cancelButton21 click when isBusy is set, or show a message box when
 * it is not.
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
    /// When true, failures are appended to logText and cancelButton21 is clicked instead of showing
    /// a message box, and cancellation also calls ResetState.
    /// </summary>
    private bool isBusy;
    /// <summary>
    /// Expected download length in bytes; a negative value skips the size comparison entirely.
    /// </summary>
    private long totalBytes;
    private WebClient webClient;
    /// <summary>
    /// Counts size-mismatch rounds; 0 and 1 allow another round, 2 falls through to the final reset
    /// branch, which sets it back to 0.
    /// </summary>
    private int retryCount2;
    private Label bytesLabel;
    private Label speedLabel3;
    private Label percentLabel2;
    private ProgressBar progressBar2;
    private Label statusLabel2;
    private Button cancelButton20;
    private Button cancelButton21;
    private Label messageLabel;
    private Stopwatch stopwatch;
    private string logText;

    private void OnDownloadCompleted14(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            stopwatch.Stop();
            // Cleared before branching so the field no longer refers to the client that just
            // finished.
            webClient = null;

            // Both cancelled branches reset the same display controls and differ in the icon,
            // message and temp file they delete.
            if (e.Cancelled && !HasInternetConnection())
            {
                MessageBox.Show("(unreadable)", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Path.Combine(Path.GetTempPath(), "unreadable_file_b")))
                {
                    File.Delete(Path.Combine(Path.GetTempPath(), "unreadable_file_b"));
                }
                progressBar2.Value = 0;
                bytesLabel.Text = "(unreadable)";
                speedLabel3.Text = "(unreadable)";
                percentLabel2.Text = "(unreadable)";
                messageLabel.Text = "";
                if (isBusy)
                {
                    ResetState();
                }
                cancelButton20.Enabled = true;
            }
            else if (e.Cancelled && HasInternetConnection())
            {
                MessageBox.Show("(unreadable)", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Path.Combine(Path.GetTempPath(), "unreadable_file_c")))
                {
                    File.Delete(Path.Combine(Path.GetTempPath(), "unreadable_file_c"));
                }
                progressBar2.Value = 0;
                bytesLabel.Text = "(unreadable)";
                speedLabel3.Text = "(unreadable)";
                percentLabel2.Text = "(unreadable)";
                messageLabel.Text = "";
                if (isBusy)
                {
                    ResetState();
                }
                cancelButton20.Enabled = true;
            }
            else if (!e.Cancelled)
            {
                // For example, with totalBytes 5000 a file of 5000 bytes proceeds, while 4200
                // bytes goes to the count check; a missing file makes FileInfo.Length throw, which
                // lands in the catch below.
                if (totalBytes < 0 || new FileInfo(Path.Combine(Path.GetTempPath(), "unreadable_file_a")).Length == totalBytes)
                {
                    if (!isBusy)
                    {
                        statusLabel2.Text = "(unreadable)";
                    }
                    // The worker is a local, so nothing here keeps a reference to it once it
                    // starts.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(OnPerformUpdate);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnInstallCompleted2);
                    worker.RunWorkerAsync();
                }
                else if (retryCount2 < 2)
                {
                    // Trace: the first mismatch moves 0 to 1, the second moves 1 to 2, and the
                    // third mismatch sees 2 and takes the else branch.
                    retryCount2++;
                    if (Directory.Exists(Path.Combine(Path.GetTempPath(), "unreadable_folder")))
                    {
                        Directory.Delete(Path.Combine(Path.GetTempPath(), "unreadable_folder"), true);
                    }
                    messageLabel.Text = "(unreadable)";
                    // Enabled first because PerformClick only raises Click on a button that can be
                    // selected, then disabled again afterwards.
                    cancelButton20.Enabled = true;
                    cancelButton20.PerformClick();
                    cancelButton20.Enabled = false;
                }
                else
                {
                    if (Directory.Exists(Path.Combine(Path.GetTempPath(), "unreadable_folder")))
                    {
                        Directory.Delete(Path.Combine(Path.GetTempPath(), "unreadable_folder"), true);
                    }
                    if (isBusy)
                    {
                        // Enabled before clicking cancelButton21 so the button is usable once that
                        // handler finishes.
                        cancelButton20.Enabled = true;
                        messageLabel.Text = "";
                        logText = string.Concat(logText, "(unreadable)", Environment.NewLine);
                        cancelButton21.PerformClick();
                    }
                    else
                    {
                        MessageBox.Show("(unreadable)", "(unreadable)", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    retryCount2 = 0;
                    progressBar2.Value = 0;
                    bytesLabel.Text = "(unreadable)";
                    speedLabel3.Text = "(unreadable)";
                    percentLabel2.Text = "(unreadable)";
                    messageLabel.Text = "";
                    cancelButton20.Enabled = true;
                }
            }
        }
        catch (Exception ex)
        {
            // Cleared here too, since the exception may have been raised before the try block
            // reached the earlier assignment.
            webClient = null;
            if (isBusy)
            {
                cancelButton20.Enabled = true;
                logText = string.Concat(logText, "(unreadable)", Environment.NewLine);
                cancelButton21.PerformClick();
            }
            else
            {
                // Only the idle path resets the counter and display; the busy path leaves them to
                // whatever cancelButton21's handler does.
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount2 = 0;
                progressBar2.Value = 0;
                bytesLabel.Text = "(unreadable)";
                speedLabel3.Text = "(unreadable)";
                percentLabel2.Text = "(unreadable)";
                messageLabel.Text = "";
                cancelButton20.Enabled = true;
            }
        }
    }
}
