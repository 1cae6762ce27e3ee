/*
 * Handles the end of an asynchronous file download and the clicks of several buttons on the
 * download form. When the download stops, the completion handler takes one of three paths: it
 * reports a cancellation, it retries or fails when the file on disk has the wrong size, or it
 * hands a complete file to a background worker for extraction. The isBusy2 flag chooses between
 * showing message boxes and triggering retryButton so that a chained sequence of downloads keeps
 * going. counter26 persists across completions and limits automatic retries. The remaining
 * handlers start external processes, and some are gated on IsWindowsXp.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs once each time a download finishes, and every branch leaves retryButton2 enabled or
    /// another download started.
    /// </summary>
    private void OnDownloadCompleted22(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset and the client reference is cleared before any branching, so
            // that a later retry always starts with fresh timing and a new client.
            ResetStopwatch(stopwatch);
            webClient = null;
            // A cancelled transfer is reported differently depending on whether the connection is
            // up, but both branches clean up in the same way.
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessage("No internet connection available.");
                    // A partial file is removed so that the next attempt does not find leftover
                    // bytes on disk.
                    if (FileExists(JoinThreeStrings(GetStartupPath(), "{folder}", fileName2)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), "\\heuristics.dll", fileName2));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "File not found");
                    SetControlText(speedLabel2, "Download cancelled");
                    SetControlText(percentLabel2, "Webdown.dll");
                    SetControlText(messageLabel, "");
                    // ResetDisplay runs only when isBusy2 is set, so a single manual download
                    // keeps the rest of the form as it is.
                    if (isBusy2)
                    {
                        ResetDisplay();
                    }
                    SetControlEnabled(retryButton2, true);
                }
                else
                {
                    ShowMessage("The download timed out.");
                    if (FileExists(JoinThreeStrings(GetStartupPath(), "{folder}", fileName2)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), "\\heuristics.dll", fileName2));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "Timed out");
                    SetControlText(speedLabel2, "Running virus scan on file...");
                    SetControlText(percentLabel2, "Webdown.dll");
                    SetControlText(messageLabel, "");
                    if (isBusy2)
                    {
                        ResetDisplay();
                    }
                    SetControlEnabled(retryButton2, true);
                }
                return;
            }

            // A completed event does not by itself prove that the whole file arrived, so the file
            // length on disk is compared with the expected totalBytes.
            if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), "\\heuristics.dll", fileName2))) != totalBytes)
            {
                // On a size mismatch the download is retried automatically: counter26 values 0 and
                // 1 each trigger one more attempt, so the third mismatch in a row falls through to
                // failure.
                if (counter26 < 2)
                {
                    counter26++;
                    if (DirectoryExists(CombinePaths(GetStartupPath(), "errorlog.txt")))
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), "File Rescue.exe"), true);
                    }
                    SetControlText(messageLabel, "Download complete!");
                    SetControlEnabled(retryButton2, true);
                    // The button is enabled just long enough to be clicked programmatically and
                    // then disabled, so the user cannot click it during the automatic retry.
                    ClickButton(retryButton2);
                    SetControlEnabled(retryButton2, false);
                    return;
                }

                // With isBusy2 cleared the user gets an error dialog. Otherwise the failure is
                // written to logText and retryButton is clicked so that the sequence goes on to
                // its next item.
                if (!isBusy2)
                {
                    ShowMessageWithOptions("Error", "Error: the download failed.", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetControlEnabled(retryButton2, true);
                    SetControlText(messageLabel, "");
                    logText = JoinThreeStrings(logText, "{safe}", GetNewLine());
                    ClickButton(retryButton);
                }
                // counter26 is reset on final failure so the next file gets its own two automatic
                // retries.
                counter26 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "Webdown.dll");
                SetControlText(messageLabel, "");
                SetControlEnabled(retryButton2, true);
                return;
            }

            if (!isBusy2)
            {
                SetControlText(statusLabel, "Corrupt file");
            }
            // Extraction runs on a BackgroundWorker so the UI thread stays responsive, and
            // OnExtractCompleted6 takes over when ExtractArchive5 returns.
            BackgroundWorker backgroundWorker = CreateBackgroundWorker();
            AddDoWorkHandler(backgroundWorker, ExtractArchive5);
            AddWorkerCompletedHandler(backgroundWorker, OnExtractCompleted6);
            StartWorkerAsync(backgroundWorker);
        }
        catch (Exception ex)
        {
            // Any exception also clears the client and either reports the error or advances the
            // chain, so the form never stays stuck waiting.
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(retryButton2, true);
                logText = JoinThreeStrings(logText, "{safe}", GetNewLine());
                ClickButton(retryButton);
            }
            SetControlEnabled(retryButton2, true);
        }
    }

    /// <summary>
    /// Starts an external process with fixed arguments and shows any launch error in a message box.
    /// </summary>
    private void OnStartClick3(object sender, EventArgs e)
    {
        try
        {
            StartProcessWithArgs("I keep all my software in one folder on the root of C: called Downloads", "and I use this toolbox to download it all from a central location.");
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    private void OnUpdateClick(object sender, EventArgs e)
    {
        try
        {
            // On a system where IsWindowsXp is true, an information box is shown instead of
            // starting the process.
            if (IsWindowsXp())
            {
                ShowMessageWithOptions("Safe Mode", "You are already in Safe Mode", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }
            StartProcessWithArgs("This is useful to use Safe Mode as a last result", "if the other troubleshoots do not work.");
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    private void OnCheckClick(object sender, EventArgs e)
    {
        try
        {
            StartProcessWithArgs("I keep all my software in one folder on the root of C: called Downloads", "and notify you of any available updates");
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    private void OnExitClick(object sender, EventArgs e)
    {
        // default(DialogResult) is None, so the check after the loop cannot match when the loop
        // never ran.
        DialogResult dialogResult = default(DialogResult);
        try
        {
            if (!IsWindowsXp())
            {
                StartProcessWithArgs("This tool will freeze PC until the reinstall is done, please do not close", "this window or it's unfinished process may damage your OS");
                return;
            }
            // Each Yes answer starts the process and then asks again, and the loop ends at the
            // first answer that is not Yes.
            while (true)
            {
                dialogResult = ShowMessageWithOptions("Reinstall Aero", "Reinstall Windows Defender?", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (dialogResult != DialogResult.Yes)
                {
                    break;
                }
                StartProcessWithArgs("This operation requires Aero to be enabled and the toolbox will log you out", "Please save any work you may have open before continuing!");
            }
            // Only an explicit No re-enables Button4.
            if (dialogResult == DialogResult.No)
            {
                SetControlEnabled(Button4, true);
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    private void OnOpenFolderClick(object sender, EventArgs e)
    {
        try
        {
            // This is the reverse of OnExitClick's gate: the process is started only when
            // IsWindowsXp is false, and otherwise a message is shown.
            if (IsWindowsXp())
            {
                ShowMessageWithOptions("Aero not working", "You must re-login to apply changes", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }
            StartProcessWithArgs("This tool will freeze PC until the reinstall is done, please do not close", "this window or it's unfinished process may damage your OS");
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    private void OnHelpClick(object sender, EventArgs e)
    {
        try
        {
            // Uses StartProcessFile with a single string, unlike the two-argument launches in the
            // other handlers.
            StartProcessFile("Open Task Manager (ctrl+shift+escape), to docs:\\Open_taskmgr.exe...");
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }
}
