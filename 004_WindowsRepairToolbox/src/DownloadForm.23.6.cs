/*
 * Downloads an update package for a WinForms form and decides what to do with it. The start
 * handler checks for a package already on disk and, depending on it and the user's choice,
 * launches it, stops, or clears `_downloads`. After that it starts an asynchronous `WebClient`
 * download whose progress events fill the speed, size and percent labels and record the expected
 * size in `totalBytes`. A completion handler compares the saved file's length with that size to
 * launch, retry through `Button64` (counting attempts in `counter33`) or give up. When `isBusy2`
 * is set, outcomes are appended to `logText` and handed on by programmatic clicks on `Button76` or
 * `Button63` instead of prompts.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;


public partial class DownloadForm : Form
{
    /// <summary>
    /// Refreshes the progress labels and bar from one progress event. Speed is bytes received
    /// divided by 1024 and by the stopwatch's elapsed seconds, so 2,048,000 bytes after 4 seconds
    /// shows "(500.00 KB / sec)" and "(1.95 / …)" MB. The division is in double, so zero elapsed
    /// seconds yields Infinity rather than throwing.
    /// </summary>
    private void ReportProgress2(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = "(" + ((double)e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString("0.00") + " KB / sec)";
        this.bytesLabel2.Text = "(" + ((double)e.BytesReceived / 1024.0 / 1024.0).ToString("0.00") + " / " + ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00") + " MB)";
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        // Stores the expected size on every event; the completion handler compares the saved
        // file's length against this last value.
        this.totalBytes = e.TotalBytesToReceive;
        this.progressBar2.Value = e.ProgressPercentage;
    }

    /// <summary>
    /// Runs when a download ends. It first resets shared state, handles cancellation by deleting
    /// the partial file, then clears the labels. For a finished download, it uses the file size to
    /// choose between success, a retry and a final failure.
    /// </summary>
    private void OnDownloadCompleted27(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The shared client reference is dropped at the start of both the normal and the catch
            // path.
            this.webClient = null;
            this.ResetStopwatch(this.stopwatch);
            this.SetProgressValue(this.progressBar2, 0);
            this.SetControlEnabled(this.Button64, true);

            // The two cancellation branches do the same work and differ only in whether the
            // message mentions the missing internet connection.
            if (this.IsCancelled(e) && !this.IsInternetAvailable())
            {
                this.ShowMessage("Download Cancelled... No internet connection.");
                if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), "\\", this.targetFolder)))
                {
                    this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), "\\", this.targetFolder));
                }
                if (this.isBusy2)
                {
                    this.ResetDisplay();
                }
            }
            else if (this.IsCancelled(e) && this.IsInternetAvailable())
            {
                this.ShowMessage("Download Cancelled...");
                if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), "\\", this.targetFolder)))
                {
                    this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), "\\", this.targetFolder));
                }
                if (this.isBusy2)
                {
                    this.ResetDisplay();
                }
            }

            // The labels are cleared on every non-exception path, including cancellation, before
            // the early return below.
            this.SetControlText(this.bytesLabel2, "");
            this.SetControlText(this.speedLabel2, "");
            this.SetControlText(this.percentLabel2, "");
            this.SetControlText(this.messageLabel, "");

            if (this.IsCancelled(e))
            {
                return;
            }

            // Success means the file at startup path plus `targetFolder` is exactly `totalBytes`
            // long. Any mismatch, such as a truncated transfer, falls through to the retry or
            // failure branches.
            if (this.GetFileInfoLength(this.CreateFileInfo(this.JoinThreeStrings(this.GetStartupPath(), "\\", this.targetFolder))) == this.totalBytes)
            {
                this.SetControlEnabled(this.Button64, true);
                if (this.isBusy2)
                {
                    // With `isBusy2` set, control continues through `Button76` instead of
                    // launching the installer directly.
                    this.ClickButton(this.Button76);
                }
                else
                {
                    this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), "_updates"), this.targetFolder);
                }
            }
            else if (this.counter33 >= 2)
            {
                if (this.isBusy2)
                {
                    this.SetControlEnabled(this.Button64, true);
                    this.SetControlText(this.messageLabel, "");
                    this.logText = this.JoinThreeStrings(this.logText, "Automatic check for updated version failed...", this.GetNewLine());
                    this.ClickButton(this.Button76);
                }
                // Final failure after the retries. The dialog appears even when `isBusy2` is set.
                // Resetting `counter33` to 0 gives the next manual attempt a fresh retry budget.
                this.ShowMessageWithOptions("There was a problem retrieving the update package.\n\nPlease try again.", "Sorry...", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.counter33 = 0;
                this.SetProgressValue(this.progressBar2, 0);
                this.SetControlEnabled(this.Button64, true);
                this.SetControlText(this.bytesLabel2, "");
                this.SetControlText(this.speedLabel2, "");
                this.SetControlText(this.percentLabel2, "");
                this.SetControlText(this.messageLabel, "");
            }
            else
            {
                // Starting from 0, a first mismatch raises `counter33` to 1 and retries, and a
                // second raises it to 2 and retries. A third mismatch meets the `>= 2` check above
                // and reports failure, so at most three attempts are made.
                this.counter33++;
                if (this.DirectoryExists(this.CombinePaths(this.GetStartupPath(), "_updates")))
                {
                    this.DeleteDirectory(this.CombinePaths(this.GetStartupPath(), "_updates"), true);
                }
                this.SetControlText(this.messageLabel, "Retrying download...");
                this.SetControlEnabled(this.Button64, true);
                // `Button64` is enabled for the programmatic click that restarts the download and
                // disabled again straight after, so the user cannot start another download while
                // the retry runs.
                this.ClickButton(this.Button64);
                this.SetControlEnabled(this.Button64, false);
            }
        }
        catch (Exception ex)
        {
            // Any exception ends the attempt without a retry. With `isBusy2` set, it is logged and
            // passed on through `Button76` before the error message is shown.
            this.webClient = null;
            if (this.isBusy2)
            {
                this.SetControlEnabled(this.Button64, true);
                this.logText = this.JoinThreeStrings(this.logText, "ERROR OCCURRED WHILE INSTALLING UPDATE...", this.GetNewLine());
                this.ClickButton(this.Button76);
            }
            this.ShowMessage(this.GetExceptionMessage(ex));
            this.SetControlEnabled(this.Button64, true);
        }
    }

    /// <summary>
    /// Sets the status text through `LoadConfig` and then hands `sourceUrl2` to `StartProcessFile`.
    /// Errors are shown as a message instead of propagating.
    /// </summary>
    private void OpenFile(object sender, EventArgs e)
    {
        try
        {
            this.LoadConfig("Opening Update Package...");
            this.StartProcessFile(this.sourceUrl2);
        }
        catch (Exception ex)
        {
            this.ShowMessage(this.GetExceptionMessage(ex));
        }
    }

    /// <summary>
    /// Prepares and starts a download. The `_downloads` folder is created if it is missing and
    /// wiped and recreated if the package file is missing. If `CheckRemoteFile` returns false, the
    /// existing package is launched; if it returns true, the folder is wiped (`isBusy2`) or the
    /// user is asked. Only after these checks and a reachability check does the asynchronous
    /// download begin.
    /// </summary>
    private void OnStartClick5(object sender, EventArgs e)
    {
        try
        {
            // Guards against overlapping downloads; nothing is disabled or changed before this
            // return.
            if (this.IsDownloading())
            {
                this.ShowMessageWithOptions("A download is already in progress.", "Please wait...", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // `Button76` stays disabled until a branch below re-enables it or the download is
            // handed off.
            this.SetControlEnabled(this.Button76, false);
            this.LoadConfig("Preparing download...");

            if (!this.DirectoryExists(this.CombinePaths(this.GetStartupPath(), "_downloads")))
            {
                this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), "_downloads"));
            }
            else if (!this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), "\\", this.targetFolder)))
            {
                this.DeleteDirectory(this.CombinePaths(this.GetStartupPath(), "_downloads"), true);
                this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), "_downloads"));
            }
            else if (!this.CheckRemoteFile(this.JoinThreeStrings(this.GetStartupPath(), "\\", this.targetFolder), this.sourceUrl2))
            {
                // A false result from `CheckRemoteFile` is treated as the local package being
                // usable. It is launched with the 64-bit or 32-bit launcher, or passed to
                // `Button63` when `isBusy2` is set, and no download happens.
                this.SetControlEnabled(this.Button76, true);
                if (this.isBusy2)
                {
                    this.ClickButton(this.Button63);
                }
                else if (this.Is64BitSystem())
                {
                    this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), "Standalone Launcher.cmd"), this.targetFolder);
                }
                else
                {
                    this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), "wrt_toolbox.exe"), this.targetFolder);
                }
                return;
            }
            else if (this.isBusy2)
            {
                this.DeleteDirectory(this.CombinePaths(this.GetStartupPath(), "_downloads"), true);
                this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), "_downloads"));
            }
            else
            {
                // Yes re-downloads and No launches the existing package. Cancel, or closing the
                // dialog, falls to the check below and just re-enables `Button76`.
                DialogResult result = this.ShowMessageWithOptions(this.JoinFourStrings("A previously downloaded package was found.", this.GetNewLine(), this.GetNewLine(), "Would you like to download it again?"), "Update Available!", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.No)
                {
                    this.SetControlEnabled(this.Button76, true);
                    if (this.Is64BitSystem())
                    {
                        this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), "Standalone Launcher.cmd"), this.targetFolder);
                    }
                    else
                    {
                        this.LaunchInstaller(this.CombinePaths(this.GetStartupPath(), "wrt_toolbox.exe"), this.targetFolder);
                    }
                    return;
                }
                if (result != DialogResult.Yes)
                {
                    this.SetControlEnabled(this.Button76, true);
                    return;
                }
                // Only a Yes answer reaches here. The old package is discarded by wiping and
                // recreating `_downloads` before the new download.
                this.DeleteDirectory(this.CombinePaths(this.GetStartupPath(), "_downloads"), true);
                this.EnsureDirectory(this.CombinePaths(this.GetStartupPath(), "_downloads"));
            }

            // Reachability check on `sourceUrl2` before any client is created. On failure,
            // `isBusy2` logs the error and continues through `Button63`, otherwise the user sees a
            // connection error.
            if (!this.TryFetchContent(this.sourceUrl2))
            {
                if (this.isBusy2)
                {
                    this.SetControlEnabled(this.Button76, true);
                    this.logText = this.JoinThreeStrings(this.logText, "ERROR OCCURRED WHILE LOOKING FOR UPDATE DOWNLOAD...", this.GetNewLine());
                    this.ClickButton(this.Button63);
                }
                else
                {
                    this.ShowMessageFull(this.JoinFourStrings("The download server could not be reached.", this.GetNewLine(), this.GetNewLine(), "Please check your internet connection and try again."), "Sorry...", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "");
                    this.SetControlEnabled(this.Button76, true);
                }
                return;
            }

            // The client is kept in both a local and the `webClient` field; the completion and
            // catch paths null the field.
            WebClient client = this.webClient = this.CreateWebClient();
            try
            {
                // Events are attached before the stopwatch starts and the download begins, so the
                // first progress event has a running clock and a handler to receive it.
                this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnCheckCompleted));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.ReportProgressDetails));
                this.StartStopwatch(this.stopwatch);
                // The file is saved as startup path plus `fileName2`.
                this.StartDownloadFile(this.webClient, this.CreateUri(this.sourceUrl2), this.JoinThreeStrings(this.GetStartupPath(), "\\", this.fileName2));
            }
            finally
            {
                if (client != null)
                {
                    this.DisposeResource(client);
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            if (this.isBusy2)
            {
                this.SetControlEnabled(this.Button76, true);
                this.logText = this.JoinThreeStrings(this.logText, "ERROR OCCURRED WHILE LOOKING FOR UPDATE DOWNLOAD...", this.GetNewLine());
                this.ClickButton(this.Button63);
            }
            this.ShowMessage(this.GetExceptionMessage(ex));
            this.SetControlEnabled(this.Button76, true);
        }
    }

    /// <summary>
    /// Same label, size and progress-bar updates as `ReportProgress2`. This is the progress handler
    /// attached to the client created in `OnStartClick5`, and it likewise records `totalBytes`.
    /// </summary>
    private void ReportProgressDetails(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = "(" + ((double)e.BytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString("0.00") + " KB / sec)";
        this.bytesLabel2.Text = "(" + ((double)e.BytesReceived / 1024.0 / 1024.0).ToString("0.00") + " / " + ((double)e.TotalBytesToReceive / 1024.0 / 1024.0).ToString("0.00") + " MB)";
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        this.totalBytes = e.TotalBytesToReceive;
        this.progressBar2.Value = e.ProgressPercentage;
    }
}
