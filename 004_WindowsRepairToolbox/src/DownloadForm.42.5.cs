/*
 * Updates a form's labels and progress bar while a download runs, then handles the download's
 * completion. Speed comes from the shared stopwatch, which the completion handler resets. On
 * success, extraction runs on a background worker. A cancel, failure or exception instead resets
 * the display and re-enables ToolbarButton17.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnDownloadProgressChanged43(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is kibibytes per elapsed second, e.g. 2,048,000 bytes after 4 s gives 2000 / 4 =
        // 500.00; zero elapsed time yields Infinity or NaN, not an exception.
        speedLabel2.Text = "E:"
            + ((GetBytesReceived(e) / 1024d) / GetElapsed(stopwatch).TotalSeconds).ToString("0.00")
            + "C:";
        // The percentage goes straight into Value, so it must lie within the bar's Minimum–Maximum
        // range or WinForms throws.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage + "C.";
        // Bytes become mebibytes: 5,242,880 received shows as 5.00.
        sizeLabel.Text = "B" +
                    ((double)e.BytesReceived / 1024 / 1024).ToString("0.00")
                    + " A:" + ((double)e.TotalBytesToReceive / 1024 / 1024).ToString()
                    + "AMB";
    }

    void OnDownloadCompleted52(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            // Both this path and the catch clear webClient, so no exit from the handler keeps the
            // reference.
            webClient = null;
            // Only an uncancelled, error-free download continues to extraction; anything else
            // falls to a reset branch.
            if (!IsCancelled(e) && e.Error == null)
            {
                BackgroundWorker worker = CreateWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractArchive2));
                AddCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnWorkerCompleted2));
                // Extraction leaves the UI thread here, and OnWorkerCompleted2 reports the
                // outcome, so this branch leaves the button disabled.
                StartWorker(worker);
            }
            else if (!IsInternetAvailable())
            {
                // Cancelled or failed while offline gets an error icon; a cancel or failure while
                // online gets an information icon.
                ShowMessageBox("e", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, "B");
                SetControlText(speedLabel2, "C");
                SetControlText(percentLabel2, "Z.");
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetStatusLabels();
                }
                // Re-enabling the button after the reset lets another attempt start.
                SetItemEnabled(ToolbarButton17, true);
            }
            else if (IsInternetAvailable())
            {
                ShowMessageBox("[", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, "B");
                SetControlText(speedLabel2, "C.");
                SetControlText(percentLabel2, "Z.");
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetStatusLabels();
                }
                SetItemEnabled(ToolbarButton17, true);
            }
        }
        catch (Exception exc)
        {
            // An exception from any step above still resets state and re-enables the button,
            // reporting the exception's message.
            webClient = null;
            ShowMessageBox(GetExceptionMessage(exc), "", MessageBoxButtons.OK, MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1);
            SetItemEnabled(ToolbarButton17, true);
            if (isBusy)
            {
                ResetStatusLabels();
            }
        }
    }
}
