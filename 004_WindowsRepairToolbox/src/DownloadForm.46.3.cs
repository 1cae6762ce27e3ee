/*
 * Handles the end of an asynchronous download into the Windows_Repair_Toolbox folder under the
 * application's startup path. A cancelled download deletes the partial file, and the message it
 * shows depends on whether an internet connection is present. A finished download is accepted only
 * when the file on disk has exactly totalBytes bytes. It then either hands control back to the
 * busy sequence by clicking ConfirmButtonZi or runs the installer. A size mismatch is retried
 * through the cancel button, tracked in attemptCount2, until the limit is reached; then the folder
 * is removed and the error is logged or shown.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void DownloadCompleted3(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            stopwatch.Stop();
            progressBar2.Value = 0;
            cancelButton.Enabled = true;
            // A cancellation is reported as an error when the connection is gone and as a user
            // cancel otherwise. Both cases remove the partial file.
            if (e.Cancelled && !HasInternetConnection())
            {
                MessageBox.Show("Download error.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + "\\Windows_Repair_Toolbox\\" + fileName))
                {
                    File.Delete(Application.StartupPath + "\\Windows_Repair_Toolbox\\" + fileName);
                }
                if (isBusy)
                {
                    ResetState();
                }
            }
            else if (e.Cancelled && HasInternetConnection())
            {
                MessageBox.Show("Download cancelled.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + "\\Windows_Repair_Toolbox\\" + fileName))
                {
                    File.Delete(Application.StartupPath + "\\Windows_Repair_Toolbox\\" + fileName);
                }
                if (isBusy)
                {
                    ResetState();
                }
            }

            // The loop body runs only once, because every path through it ends in return, so it
            // serves only as a block to leave early.
            while (true)
            {
                bytesLabel.Text = "";
                speedLabel3.Text = "";
                percentLabel2.Text = "";
                messageLabel.Text = "";
                // Cancelled downloads were already handled above, so only the label clearing still
                // applies to them.
                if (e.Cancelled)
                {
                    return;
                }

                // FileInfo.Length throws if the file is missing, and the catch block then treats
                // that as a download error.
                if (new FileInfo(Application.StartupPath + "\\Windows_Repair_Toolbox\\" + fileName).Length == totalBytes)
                {
                    cancelButton.Enabled = true;
                    if (isBusy)
                    {
                        // isBusy is dropped while the tab switches and the UI pumps messages for
                        // about one second. It is raised again before ConfirmButtonZi is clicked
                        // to continue the sequence.
                        isBusy = false;
                        mainTabs.SelectedTab = advancedTab;
                        DateTime waitStart = DateTime.Now;
                        // TimeSpan.Seconds is the seconds component, so this spins until a full
                        // second has passed. DoEvents keeps the form responsive, and Sleep(1)
                        // limits CPU use.
                        while (DateTime.Now.Subtract(waitStart).Seconds < 1)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                        }
                        isBusy = true;
                        statusGroup.Text = "Status";
                        statusGroup.Refresh();
                        ConfirmButtonZi.PerformClick();
                    }
                    else
                    {
                        RunInstaller(Application.StartupPath + "\\Windows_Repair_Toolbox\\", fileName);
                    }
                    return;
                }

                // A size mismatch counts as a failed attempt. With attemptCount2 at 0 or 1, the
                // folder is wiped and the cancel button is clicked. On the third mismatch, with
                // the counter at 2, the code falls through to the final error path.
                if (attemptCount2 < 2)
                {
                    attemptCount2++;
                    if (Directory.Exists(Application.StartupPath + "\\Windows_Repair_Toolbox\\"))
                    {
                        Directory.Delete(Application.StartupPath + "\\Windows_Repair_Toolbox\\", true);
                    }
                    messageLabel.Text = "Ready.";
                    // The button is enabled only for PerformClick, which raises no click on a
                    // disabled button, and is disabled again right after.
                    cancelButton.Enabled = true;
                    cancelButton.PerformClick();
                    cancelButton.Enabled = false;
                    return;
                }

                // This is the final failure, after the retries are used up.
                if (Directory.Exists(Application.StartupPath + "\\Windows_Repair_Toolbox"))
                {
                    Directory.Delete(Application.StartupPath + "\\Windows_Repair_Toolbox\\", true);
                }
                if (isBusy)
                {
                    cancelButton.Enabled = true;
                    messageLabel.Text = "";
                    logText = logText + "Download error." + Environment.NewLine;
                    isBusy = false;
                    mainTabs.SelectedTab = advancedTab;
                    DateTime waitStart = DateTime.Now;
                    while (DateTime.Now.Subtract(waitStart).Seconds < 1)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                    }
                    isBusy = true;
                    statusGroup.Text = "Status";
                    statusGroup.Refresh();
                    ConfirmButtonZi.PerformClick();
                }
                else
                {
                    MessageBox.Show("An error has occurred.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                // The counter goes back to zero so the next download starts with a fresh set of
                // attempts.
                attemptCount2 = 0;
                progressBar2.Value = 0;
                bytesLabel.Text = "";
                speedLabel3.Text = "";
                percentLabel2.Text = "";
                messageLabel.Text = "";
                if (isBusy)
                {
                    ResetState();
                }
                return;
            }
        }
        catch (Exception ex)
        {
            // Any exception in the handler ends here. A busy sequence logs the error and continues
            // through ConfirmButtonZi. Otherwise the message is shown and the counter and labels
            // are reset.
            webClient = null;
            if (isBusy)
            {
                cancelButton.Enabled = true;
                logText = logText + "Download error." + Environment.NewLine;
                isBusy = false;
                mainTabs.SelectedTab = advancedTab;
                DateTime waitStart = DateTime.Now;
                while (DateTime.Now.Subtract(waitStart).Seconds < 1)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                isBusy = true;
                statusGroup.Text = "Status";
                statusGroup.Refresh();
                ConfirmButtonZi.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                attemptCount2 = 0;
                progressBar2.Value = 0;
                bytesLabel.Text = "";
                speedLabel3.Text = "";
                percentLabel2.Text = "";
                messageLabel.Text = "";
                cancelButton.Enabled = true;
            }
        }
    }
}
