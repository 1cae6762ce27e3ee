/*
 * Handles the end of an asynchronous download on the form: stops the timer, drops the web client
 * and picks a path from the cancellation flag and the downloaded file's size. A cancelled download
 * deletes the partial file and resets the progress display, with a message that depends on whether
 * HasInternetConnection reports a connection. A completed download whose length equals totalBytes
 * starts a BackgroundWorker, and OnVerifyCompleted4 handles its result. A size mismatch is counted
 * in logIntervalSeconds, and the error reset runs on the third one. The isBusy flag switches
 * between message boxes and quieter updates to logText.
 */
using System;

using System.ComponentModel;

using System.IO;

using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnDownloadCompleted22(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // webClient is also nulled in the catch block, so it is cleared whichever way this
            // handler ends.
            stopwatch.Stop();
            webClient = null;
            // HasInternetConnection may be called twice here, once in each condition. The two
            // cancelled branches differ only in message, icon and resource keys.
            if (e.Cancelled && !HasInternetConnection())
            {
                MessageBox.Show(Module.br<string>(3510216349u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bn<string>(1160173675u)))
                {
                    File.Delete(Application.StartupPath + Module.bn<string>(1160173675u));
                }
                progressBar2.Value = 0;
                bytesLabel.Text = Module.bp<string>(175944494u);
                speedLabel3.Text = Module.br<string>(3851750488u);
                percentLabel2.Text = Module.br<string>(3761873083u);
                messageLabel.Text = "";
                // ResetState runs only while isBusy is set.
                if (isBusy)
                {
                    ResetState();
                }
                cancelButton5.Visible = true;
            }
            else if (e.Cancelled && HasInternetConnection())
            {
                MessageBox.Show(Module.br<string>(3078804805u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.br<string>(663054373u)))
                {
                    File.Delete(Application.StartupPath + Module.br<string>(663054373u));
                }
                progressBar2.Value = 0;
                bytesLabel.Text = Module.bq<string>(176105111u);
                speedLabel3.Text = Module.bn<string>(2438510788u);
                percentLabel2.Text = Module.bo<string>(1928096644u);
                messageLabel.Text = "";
                if (isBusy)
                {
                    ResetState();
                }
                cancelButton5.Visible = true;
            }

            // This is a separate if, not an else, so it runs after the cancelled branches; on
            // cancellation it is simply skipped.
            if (!e.Cancelled)
            {
                // FileInfo.Length throws if the file is missing, which sends control to the catch
                // block rather than the mismatch branch.
                if (new FileInfo(Application.StartupPath + Module.bq<string>(1849238188u)).Length == totalBytes)
                {
                    if (!isBusy)
                    {
                        statusLabel2.Text = Module.bn<string>(2682174494u);
                    }
                    // ArchiveFilesWork runs off the UI thread, and the form continues only through
                    // OnVerifyCompleted4.
                    BackgroundWorker worker = new BackgroundWorker();
                    worker.DoWork += DelegateCache.FileFilters.ArchiveFilesWork;
                    worker.RunWorkerCompleted += OnVerifyCompleted4;
                    worker.RunWorkerAsync();
                }
                else if (logIntervalSeconds < 2)
                {
                    // With a counter of 0 or 1 a mismatch only increments it, to 1 or 2. A third
                    // consecutive mismatch, arriving with the counter at 2, reaches the else
                    // branch, which reports the failure and resets the counter.
                    logIntervalSeconds++;
                    // The directory is removed recursively before the message label is updated.
                    if (Directory.Exists(Application.StartupPath + Module.bo<string>(3519185772u)))
                    {
                        Directory.Delete(Application.StartupPath + Module.bo<string>(3519185772u), true);
                    }
                    messageLabel.Text = Module.bp<string>(3756019927u);
                    cancelButton5.Visible = true;
                    cancelButton5.Focus();
                    cancelButton5.Visible = false;
                }
                else
                {
                    if (Directory.Exists(Application.StartupPath + Module.bn<string>(2964199581u)))
                    {
                        Directory.Delete(Application.StartupPath + Module.bo<string>(3519185772u), true);
                    }
                    // When not busy, the failure appears as a dialog. When busy, no dialog is
                    // shown; a marker in logText becomes line breaks and focus moves to
                    // cancelButton11.
                    if (!isBusy)
                    {
                        MessageBox.Show(Module.bo<string>(3845411961u), Module.bn<string>(4292215679u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        cancelButton5.Visible = true;
                        messageLabel.Text = "";
                        logText = logText.Replace(Module.bo<string>(173962702u), Environment.NewLine);
                        cancelButton11.Focus();
                    }
                    // Resetting the counter gives the next download a fresh set of attempts.
                    logIntervalSeconds = 0;
                    progressBar2.Value = 0;
                    bytesLabel.Text = Module.br<string>(3923652412u);
                    speedLabel3.Text = Module.bq<string>(1143773315u);
                    percentLabel2.Text = Module.bn<string>(3113728053u);
                    messageLabel.Text = "";
                    cancelButton5.Visible = true;
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            // Any exception in the handler lands here. Only the non-busy path shows the message
            // and resets the counter and progress display.
            if (!isBusy)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                logIntervalSeconds = 0;
                progressBar2.Value = 0;
                bytesLabel.Text = Module.bo<string>(502520193u);
                speedLabel3.Text = Module.bn<string>(2438510788u);
                percentLabel2.Text = Module.bo<string>(1928096644u);
                messageLabel.Text = "";
                cancelButton5.Visible = true;
            }
            else
            {
                cancelButton5.Visible = true;
                logText = logText.Replace(Module.bq<string>(3479359360u), Environment.NewLine);
                cancelButton11.Focus();
            }
        }
    }
}
