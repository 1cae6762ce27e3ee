/*
 * Drives the screen for an asynchronous WebClient download. Progress events refresh the bar and
 * labels, with speed measured against the shared stopwatch. The completion event resets the
 * stopwatch, drops the WebClient reference and sorts the outcome into cancelled, failed or
 * succeeded. Only success starts a BackgroundWorker that runs ExtractArchive6 and reports to
 * HandleWorkerCompleted. The isBusy flag decides whether failure paths call ResetUi.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private bool isBusy = false;
    private WebClient webClient;
    private Label bytesLabel2;
    private Label speedLabel2;
    private Label percentLabel2;
    private ProgressBar progressBar2;
    private ToolStripButton ToolStripAction02;
    private Label messageLabel;
    private Stopwatch stopwatch;

    private void OnDownloadProgressChanged44(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is the bytes from GetBytesReceived divided by 1024 and by the elapsed seconds. For
        // example, 2,097,152 bytes after 4 s gives 2048 / 4 = 512.00 kb/s.
        speedLabel2.Text = string.Format("Download Speed: {0} kb/s", (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString("F2"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        // Both byte counts are divided by 1024 twice, so 5,242,880 bytes shows as 5.00 MB.
        bytesLabel2.Text = string.Format("File Size: {0} MB / {1} MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("F2"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("F2"));
    }

    private void OnDownloadCompleted51(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // These two steps run before any outcome check, so every completion path starts with
            // the stopwatch reset and no WebClient held.
            ResetStopwatch(stopwatch);
            webClient = null;
            // A cancelled download is split by IsInternetAvailable. With no connection it is shown
            // as an error; with a connection it gets an informational message.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox("Error Occured - Downloading compliance file failed", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "0");
                SetControlText(speedLabel2, "0");
                SetControlText(percentLabel2, "Waiting for Download");
                SetControlText(messageLabel, "");
                // ResetUi runs here only when isBusy is set, but the connected branch below calls
                // it unconditionally.
                if (isBusy)
                    ResetUi();
                SetToolStripItemEnabled(ToolStripAction02, true);
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox("The download has finished, press any button to continue", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "0");
                SetControlText(speedLabel2, "0");
                SetControlText(percentLabel2, "Waiting for Download");
                SetControlText(messageLabel, "");
                ResetUi();
                SetControlText(percentLabel2, "Waiting for Download");
                SetControlText(messageLabel, "");
            }

            // A download that ended with an error is reported and not unpacked.
            if (!IsDownloadCancelled(e) && e.Error != null)
            {
                ShowMessageBox(GetExceptionMessage(e.Error), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetProgressValue(progressBar2, 0);
                SetControlText(percentLabel2, "Waiting for Download");
                SetToolStripItemEnabled(ToolStripAction02, true);
                if (isBusy)
                    ResetUi();
            }
            // Only a download that was neither cancelled nor failed is unpacked, on a background
            // worker so the form stays responsive.
            else if (!IsDownloadCancelled(e))
            {
                // Both handlers are attached before RunWorkerAsync, so extraction and its
                // completion report are wired before the worker starts.
                BackgroundWorker worker = CreateWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractArchive6));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleWorkerCompleted));
                RunWorkerAsync(worker);
            }
        }
        catch (Exception ex)
        {
            // Any exception thrown while handling the outcome clears the WebClient again, is shown
            // to the user and re-enables the toolbar action.
            this.webClient = null;
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetToolStripItemEnabled(ToolStripAction02, true);
            if (this.isBusy)
            {
                ResetUi();
            }
        }
    }
}
