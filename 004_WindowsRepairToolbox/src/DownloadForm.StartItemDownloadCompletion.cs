/*
 * Handles the end of an asynchronous download. If the download was cancelled, the branch taken
 * depends on IsInternetAvailable, which picks the message box icon; both branches then zero the
 * progress bar, clear four labels, return to the idle state when isBusy is set, and re-enable
 * startButton. Otherwise a BackgroundWorker runs ExtractPackageWork off the UI thread, and
 * OnToolbarStartButtonUnpacked handles its end. Any exception shows its message and restores the start
 * button and idle state.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

public partial class DownloadForm : Form
{
    private void OnToolbarStartButtonDownloadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(downloadTimer);
            // Cleared before branching, so every path drops the finished client.
            webClient = null;

            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessageBox("учтеу", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                    SetProgressValue(progressBar2, 0);

                    SetControlText(statusLabel, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");

                    // The idle state is restored only when the form was marked busy.
                    if (isBusy)
                        ShowIdleState();

                    SetToolStripItemEnabled(startButton, true);
                }
                else
                {
                    ShowMessageBox("", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

                    SetProgressValue(progressBar2, 0);

                    SetControlText(statusLabel, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");

                    if (isBusy)
                        ShowIdleState();

                    SetToolStripItemEnabled(startButton, true);
                }
            }
            else if (e.Error != null)
            {
                throw e.Error;
            }
            else
            {
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractPackageWork));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnToolbarStartButtonUnpacked));
                // Both handlers are attached before starting, so the worker runs with them in
                // place.
                RunWorkerAsync(worker);
            }
        }
        catch (Exception ex)
        {
            // Cleared again because the exception may be thrown before the earlier reset ran.
            webClient = null;

            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

            SetToolStripItemEnabled(startButton, true);

            if (isBusy)
                ShowIdleState();
        }
    }
}
