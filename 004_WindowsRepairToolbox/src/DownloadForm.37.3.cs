/*
 * Reinstalls Windows recovery content from a downloaded file and reports the download's progress
 * and result on the form. OnStartClick5 checks the Windows version and the form's busy state, asks
 * the user which path to take, and then either runs an installer from a saved file or starts a
 * WebClient download of downloadUrl2 with OnDownloadCompleted33 and OnDownloadProgressChanged33
 * attached. The progress handler records TotalBytesToReceive in totalBytes. OnDownloadCompleted32
 * compares a saved file's size against totalBytes and, on a mismatch, counts retries in
 * retryCount6. The isBusy flag selects a path without dialogs in every handler, in which a button
 * is passed to bic instead of showing a message box.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Settles one finished transfer. When bih(e) holds, it reports failure and returns. A saved
    /// file whose size equals totalBytes leads to the installer. Otherwise it retries or gives up.
    /// </summary>
    private void OnDownloadCompleted32(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The client reference is cleared before any other step, so a later start builds a new
            // WebClient rather than reusing this one.
            this.webClient = null;
            this.bdp(this.stopwatch);
            this.bii(this.progressBar2, 0);
            this.bdx(this.actionButton9, true);
            if (this.bih(e))
            {
                if (!this.HasInternetConnection())
                {
                    this.bcj("Partition Reinstall Failed", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    // The same bfp result is used for both the existence check and the bcp call,
                    // so the path is rebuilt from bdc() and fileName each time.
                    if (this.bco(this.bfp(this.bdc(), "\\Win10 Sync.txt", this.fileName)))
                    {
                        this.bcp(this.bfp(this.bdc(), "\\Win10 Sync.txt", this.fileName));
                    }
                    if (this.isBusy)
                    {
                        this.ResetState();
                    }
                }
                else if (this.HasInternetConnection())
                {
                    this.bcj("Partition Reinstall Failed", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (this.bco(this.bfp(this.bdc(), "\\DISM.log", this.fileName)))
                    {
                        this.bcp(this.bfp(this.bdc(), "\\DISM.log", this.fileName));
                    }
                    if (this.isBusy)
                    {
                        this.ResetState();
                    }
                }
            }
            this.bbw(this.bytesLabel, "Please Wait...");
            this.bbw(this.speedLabel3, "Please Wait...");
            // bih(e) is evaluated again here, so one result decides both the label text and the
            // early return below.
            this.bbw(this.percentLabel2, this.bih(e) ? "Partition Reinstall Failed" : "Partition Reinstall Completed");
            this.bbw(this.messageLabel, "");
            if (this.bih(e))
            {
                return;
            }
            // The file size, read through bdq and bdr, must exactly equal the TotalBytesToReceive
            // last stored by the progress handler. If no progress event fired for this transfer,
            // totalBytes still holds the previous transfer's value.
            if (this.bdr(this.bdq(this.bfp(this.bdc(), "\\SystemBack\\ServicingBack", this.fileName))) == this.totalBytes)
            {
                this.bdx(this.actionButton9, true);
                if (this.isBusy)
                {
                    this.bic(this.cancelButton13);
                }
                else
                {
                    // This runs only when the size matches and the form is not busy. A busy form
                    // passes cancelButton13 to bic instead.
                    this.RunInstaller(this.bdd(this.bdc(), "From Partition"), this.fileName);
                }
                return;
            }
            // Worked trace from retryCount6 = 0: the first mismatch raises it to 1, the second to
            // 2, and the third reaches this branch and gives up.
            if (this.retryCount6 >= 2)
            {
                if (this.bcm(this.bdd(this.bdc(), "From Partition")))
                {
                    this.bcn(this.bdd(this.bdc(), "From Partition"), true);
                }
                // The count resets to 0 only here and in the catch block. A busy form keeps the
                // count and continues to the bic call at the end.
                if (!this.isBusy)
                {
                    this.bcj("Partition Reinstall Failed", "Could not start the Windows Servicing part of the recovery process!", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.retryCount6 = 0;
                    this.bii(this.progressBar2, 0);
                    this.bdx(this.actionButton9, true);
                    this.bbw(this.bytesLabel, "Please Wait...");
                    this.bbw(this.speedLabel3, "Please Wait...");
                    this.bbw(this.percentLabel2, "Partition Reinstall Failed");
                    this.bbw(this.messageLabel, "");
                    return;
                }
                this.bdx(this.actionButton9, true);
                this.bbw(this.messageLabel, "");
                this.logText = this.bfp(this.logText, "\\winre.wim", this.bbu());
            }
            else
            {
                // The "To Partition" entry is passed to bcn only when bcm accepts it. The
                // increment happens either way.
                this.retryCount6++;
                if (this.bcm(this.bdd(this.bdc(), "To Partition")))
                {
                    this.bcn(this.bdd(this.bdc(), "To Partition"), true);
                }
            }
            this.bbw(this.messageLabel, "Please Wait...");
            this.bdx(this.actionButton9, true);
            // Every path that does not return early ends here, with actionButton9 passed to bic
            // between a true and a false bdx call.
            this.bic(this.actionButton9);
            this.bdx(this.actionButton9, false);
        }
        catch (Exception ex)
        {
            this.webClient = null;
            // The busy and interactive paths match the give-up branch above: one extends logText,
            // the other shows the exception through bci and resets counters and labels.
            if (this.isBusy)
            {
                this.bdx(this.actionButton9, true);
                this.logText = this.bfp(this.logText, "\\winre.wim", this.bbu());
                this.bic(this.cancelButton13);
            }
            else
            {
                this.bcj(this.bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.retryCount6 = 0;
                this.bii(this.progressBar2, 0);
                this.bdx(this.actionButton9, true);
                this.bbw(this.bytesLabel, "Please Wait...");
                this.bbw(this.speedLabel3, "Please Wait...");
                this.bbw(this.percentLabel2, "Partition Reinstall Failed");
                this.bbw(this.messageLabel, "");
            }
        }
    }

    /// <summary>
    /// Gates and starts the reinstall. Each early return after the bdx(cancelButton13, false) call
    /// passes true for cancelButton13 first.
    /// </summary>
    private void OnStartClick5(object sender, EventArgs e)
    {
        try
        {
            // XP and Vista are refused before any state changes. A busy form passes actionButton10
            // to bic instead of showing the message.
            if (this.IsWindowsXp() || this.IsWindowsVista())
            {
                if (this.isBusy)
                {
                    this.bic(this.actionButton10);
                    return;
                }
                this.bcj("This function is not available on this version of Windows.", "Not Supported", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            if (this.IsDownloading())
            {
                this.bcj("Windows Repair is currently running another function as non administrator. Please exit that function and then run this option again or restart the Toolbox as an administrator", "Please Wait...", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            this.UpdateElapsedTimer();
            // A pending resume only resets state and returns. If ResetState throws, the error is
            // shown and the method continues with the normal start.
            if (this.isBusy && this.resumePending)
            {
                try
                {
                    this.ResetState();
                    this.resumePending = false;
                    return;
                }
                catch (Exception resetError)
                {
                    this.bcj(this.bci(resetError), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            this.ReadVersionInfo("Microsoft.WindowsStore");
            if (this.isBusy && this.bes(DownloadForm.sourceUrl, "None"))
            {
                this.bic(this.actionButton10);
                return;
            }
            this.bdx(this.cancelButton13, false);
            this.LoadConfig("ms-windows-store:");
            // The prompt appears only when messageLabel's text matches the given string and the
            // form is not busy. Only a No answer cancels, because of the reversed buttons.
            if (this.bex(this.bin(this.messageLabel), "Failed To Open Folder Even After 3 Times With Different Settings") && !this.isBusy)
            {
                if (this.bcj(this.bid("You could be potentially missing some drivers that are found in this recovery image. Consider using Microsoft Store instead if possible. Would you like to view Microsoft Store?", this.bbu(), this.bbu(), "This Reinstall Function Is Outdated"), "Yes Means No, No Means Yes :)", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    this.bdx(this.cancelButton13, true);
                    return;
                }
            }
            if (this.bcm(this.bdd(this.bdc(), "Windows Recovery")))
            {
                if (this.bco(this.bfp(this.bdc(), "\\Reinstall_Microsoft_Store.bat", this.fileName)))
                {
                    // A saved script whose IsDownloadNeeded check against downloadUrl2 returns
                    // false skips the download and goes straight to the "Windows Recovery"
                    // installer.
                    if (!this.IsDownloadNeeded(this.bfp(this.bdc(), "\\Reinstall_Microsoft_Store.bat", this.fileName), this.downloadUrl2))
                    {
                        this.bdx(this.cancelButton13, true);
                        if (this.isBusy)
                        {
                            this.bic(this.actionButton10);
                            return;
                        }
                        this.RunInstaller(this.bdd(this.bdc(), "Windows Recovery"), this.fileName);
                        return;
                    }
                    if (!this.isBusy && !this.isPaused)
                    {
                        // Yes continues to the download, No runs the "Re-Provision" installer
                        // instead, and Cancel or closing the dialog ends the method.
                        DialogResult result = this.bcj(this.bid("This will wipe all data on this recovery partition, which means \"Partition Sync V2\" will not work.", this.bbu(), this.bbu(), "Would you like to remove this drive letter?"), "Removal Confirmation", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (result == DialogResult.No)
                        {
                            this.bdx(this.cancelButton13, true);
                            this.RunInstaller(this.bdd(this.bdc(), "Re-Provision"), this.fileName);
                            return;
                        }
                        if (result != DialogResult.Yes)
                        {
                            this.bdx(this.cancelButton13, true);
                            return;
                        }
                        this.bcn(this.bdd(this.bdc(), "Reboot Required"), true);
                        this.beq(this.bdd(this.bdc(), "AME Wizard Required"));
                    }
                    else
                    {
                        // A busy or paused form takes this path without asking, with different bcn
                        // and beq entries from the Yes answer above.
                        this.bcn(this.bdd(this.bdc(), "Re-Provision"), true);
                        this.beq(this.bdd(this.bdc(), "Reboot Required"));
                    }
                }
                else
                {
                    this.bcn(this.bdd(this.bdc(), "Reboot Required"), true);
                    this.beq(this.bdd(this.bdc(), "Reboot Required"));
                }
            }
            else
            {
                this.beq(this.bdd(this.bdc(), "AME Wizard Required"));
            }
            // A failed TryDownloadData stops the method before any WebClient is created.
            if (!this.TryDownloadData(this.downloadUrl2))
            {
                if (this.isBusy)
                {
                    this.bdx(this.cancelButton13, true);
                    this.logText = this.bfp(this.logText, "\\recovery.wim", this.bbu());
                    this.bic(this.actionButton10);
                    return;
                }
                this.bie(this.bid("The required files could not be downloaded.", this.bbu(), this.bbu(), "Please check your internet connection and try again."), "Could not start the Windows Servicing part of the recovery process!", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "https://help.example/");
                this.bdx(this.cancelButton13, true);
                return;
            }
            // The client is kept in a local as well as the field, so the finally block reaches
            // this same instance even after a completion handler sets the field to null.
            WebClient client = this.webClient = this.bdh();
            try
            {
                this.bdi(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted33));
                this.bdj(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged33));
                this.bdk(this.stopwatch);
                // The download writes to the same script path that the bco and IsDownloadNeeded
                // checks above look at.
                this.bdm(this.webClient, this.bdl(this.downloadUrl2), this.bfp(this.bdc(), "\\Reinstall_Microsoft_Store.bat", this.fileName));
            }
            finally
            {
                if (client != null)
                {
                    this.bdn(client);
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            if (this.isBusy)
            {
                this.bdx(this.cancelButton13, true);
                this.logText = this.bfp(this.logText, "\\recovery.wim", this.bbu());
                this.bic(this.actionButton10);
            }
            else
            {
                this.bcj(this.bci(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            this.bdx(this.cancelButton13, true);
        }
    }

    /// <summary>
    /// Updates the labels from each progress event and stores the expected total size for the
    /// completion size check.
    /// </summary>
    private void OnDownloadProgressChanged33(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bif(e) divided by 1024 and by the stopwatch's elapsed seconds, formatted to two
        // decimals.
        this.speedLabel3.Text = string.Format("{0} KB/s", (this.bif(e) / 1024.0 / this.big(this.stopwatch).TotalSeconds).ToString("0.00"));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        // Example: 5,242,880 bytes received of 10,485,760 shows "5.00 MB / 10.0 MB". The received
        // value keeps two decimals and the total keeps one.
        this.bytesLabel.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024.0 / 1024.0).ToString("0.00"), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.0"));
        // This is overwritten on every event, so the completion handler sees the value from the
        // last event only.
        this.totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Selects the paths that call bic with a button instead of showing dialogs, in every handler
    /// here.
    /// </summary>
    private bool isBusy;

    private bool isPaused;

    /// <summary>
    /// Written only by the progress handler and read by OnDownloadCompleted32's size comparison.
    /// </summary>
    private long totalBytes;

    /// <summary>
    /// Set when a download starts and set to null when a completion handler runs or an exception is
    /// caught.
    /// </summary>
    private WebClient webClient;

    /// <summary>
    /// Static, so its value is shared by every DownloadForm. It is compared against "None" before a
    /// busy start.
    /// </summary>
    public static string sourceUrl;

    /// <summary>
    /// Mismatch retry counter. It is raised in OnDownloadCompleted32 and reset to 0 when that
    /// method gives up or catches an exception while not busy.
    /// </summary>
    private int retryCount6;

    /// <summary>
    /// Cleared by OnStartClick5 only after ResetState returns without throwing.
    /// </summary>
    private bool resumePending;

    private Label bytesLabel;

    private Label speedLabel3;

    private Label percentLabel2;

    private ProgressBar progressBar2;

    private Button actionButton9;

    private Button actionButton10;

    private Label messageLabel;

    private Button cancelButton13;

    private Stopwatch stopwatch;

    private string downloadUrl2;

    private string fileName;

    private string logText;
}
