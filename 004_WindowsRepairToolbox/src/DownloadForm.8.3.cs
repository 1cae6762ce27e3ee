/*
 * Handles the end of an asynchronous WebClient download and decides what happens next based on how
 * it ended. A cancelled download deletes a file under the startup folder if it exists and resets
 * the progress labels. A finished download whose file length matches totalBytes starts extraction
 * on a BackgroundWorker. A length mismatch retries up to twice by clicking cancelButton19. When
 * isBusy is set, failures are appended to logText and cancelButton23 is clicked instead of showing
 * a dialog.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private bool isBusy;
    /// <summary>
    /// Expected download size in bytes. The finished file's length must equal it exactly before
    /// extraction starts.
    /// </summary>
    private long totalBytes;
    private WebClient webClient;
    /// <summary>
    /// Counts retries after a size mismatch. It rises from 0 to 2 and is set back to 0 when the
    /// retries run out or an exception is caught.
    /// </summary>
    private int memoryUsedReading;
    private Button cancelButton19;
    private Label bytesLabel;
    private Label speedLabel3;
    private Label percentLabel2;
    private ProgressBar progressBar2;
    private Label statusLabel2;
    private Button cancelButton23;
    private Label messageLabel;
    private Stopwatch stopwatch;
    private string logText;

    /// <summary>
    /// Completion handler for the download. Both the normal path and the catch clear webClient, so
    /// this form no longer holds a reference to the finished client.
    /// </summary>
    private void OnDownloadCompleted6(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            stopwatch.Stop();
            webClient = null;
            // Cancelled downloads are split on connectivity. Without a connection the dialog uses
            // the error icon; with one, the later branch uses the information icon. Both remove
            // the file if present and reset the labels.
            if (e.Cancelled && !HasInternetConnection())
            {
                MessageBox.Show(Module.bo<string>(484282250u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bo<string>(2930497914u)))
                {
                    File.Delete(Application.StartupPath + Module.bp<string>(1919822023u));
                }
                progressBar2.Value = 0;
                bytesLabel.Text = Module.bn<string>(106565336u);
                speedLabel3.Text = Module.bn<string>(2438510788u);
                percentLabel2.Text = Module.bp<string>(1589297073u);
                messageLabel.Text = "";
                if (isBusy)
                {
                    ResetState();
                }
                cancelButton19.Enabled = true;
            }
            else if (!e.Cancelled)
            {
                // Only an exact length match is accepted; a shorter or longer file falls through
                // to the retry branches. If the file is missing, FileInfo.Length throws and the
                // catch below handles it.
                if (new FileInfo(Application.StartupPath + Module.br<string>(2915852813u)).Length == totalBytes)
                {
                    if (!isBusy)
                    {
                        statusLabel2.Text = Module.bp<string>(285763612u);
                    }
                    // Extraction runs off the UI thread: ExtractArchives does the work and
                    // OnCancelCompleted runs afterwards. The worker is not stored in a field, so
                    // nothing here can cancel it.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += new DoWorkEventHandler(ExtractArchives);
                    worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OnCancelCompleted);
                    worker.RunWorkerAsync();
                }
                else if (memoryUsedReading < 2)
                {
                    // Example: at 0 a mismatch makes it 1 and retries. At 1 it becomes 2 and
                    // retries again. At 2 control goes to the else branch, so at most two retries
                    // happen.
                    memoryUsedReading++;
                    if (Directory.Exists(Application.StartupPath + Module.br<string>(2982678549u)))
                    {
                        Directory.Delete(Application.StartupPath + Module.bn<string>(1723462619u), true);
                    }
                    messageLabel.Text = Module.bn<string>(912973532u);
                    cancelButton19.Enabled = true;
                    // PerformClick raises Click only on a button that can be selected. That is why
                    // cancelButton19 is enabled just for the call and disabled right after.
                    cancelButton19.PerformClick();
                    cancelButton19.Enabled = false;
                }
                else
                {
                    // Retries are used up here. The directory is removed, then either a dialog is
                    // shown or, when isBusy, a line is logged and cancelButton23 is clicked.
                    if (Directory.Exists(Application.StartupPath + Module.bp<string>(2442460895u)))
                    {
                        Directory.Delete(Application.StartupPath + Module.bq<string>(124381308u), true);
                    }
                    if (!isBusy)
                    {
                        MessageBox.Show(Module.br<string>(3204633172u), Module.br<string>(2268349961u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        cancelButton19.Enabled = true;
                        messageLabel.Text = "";
                        logText = logText + Module.bp<string>(1345476380u) + Environment.NewLine;
                        cancelButton23.PerformClick();
                    }
                    // Resetting the counter gives the next download its two retries again.
                    memoryUsedReading = 0;
                    progressBar2.Value = 0;
                    bytesLabel.Text = Module.bn<string>(106565336u);
                    speedLabel3.Text = Module.bn<string>(2438510788u);
                    percentLabel2.Text = Module.br<string>(3761873083u);
                    messageLabel.Text = "";
                    cancelButton19.Enabled = true;
                }
            }
            else if (HasInternetConnection())
            {
                // Cancelled while a connection is present: the same cleanup as the offline case,
                // shown with an information icon.
                MessageBox.Show(Module.bn<string>(656522699u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bo<string>(2930497914u)))
                {
                    File.Delete(Application.StartupPath + Module.bp<string>(1919822023u));
                }
                progressBar2.Value = 0;
                bytesLabel.Text = Module.br<string>(3923652412u);
                speedLabel3.Text = Module.bq<string>(1143773315u);
                percentLabel2.Text = Module.bn<string>(3113728053u);
                messageLabel.Text = "";
                if (isBusy)
                {
                    ResetState();
                }
                cancelButton19.Enabled = true;
            }
        }
        catch (Exception ex)
        {
            // Any exception above lands here, including file or directory failures. Without isBusy
            // the message is shown and the UI reset; otherwise a line is logged and cancelButton23
            // is clicked.
            webClient = null;
            if (!isBusy)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                memoryUsedReading = 0;
                progressBar2.Value = 0;
                bytesLabel.Text = Module.bq<string>(176105111u);
                speedLabel3.Text = Module.bq<string>(1143773315u);
                percentLabel2.Text = Module.bq<string>(205874922u);
                messageLabel.Text = "";
                cancelButton19.Enabled = true;
            }
            else
            {
                cancelButton19.Enabled = true;
                logText = logText + Module.bo<string>(2443147135u) + Environment.NewLine;
                cancelButton23.PerformClick();
            }
        }
    }
}
