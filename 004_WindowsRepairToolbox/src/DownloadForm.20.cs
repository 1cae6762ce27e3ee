/*
 * Handles the end of an asynchronous download by choosing among four outcomes: cancellation, a
 * file whose size matches the expected total, a short file that earns another attempt, and a final
 * failure. A complete file is passed to a BackgroundWorker that runs RunArchiveWork and reports to
 * HandleWorkCompleted. The isBusy2 flag chooses between showing message boxes and the busy path,
 * which appends to logText and clicks retryButton2. Re-attempts are started by clicking
 * cancelButton12, and retryCount21 counts them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Raised when the web client finishes, whether it succeeded, failed or was cancelled.
    /// </summary>
    private void OnDownloadCompleted17(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            // Dropping the client marks the transfer as over before any branch runs.
            webClient = null;
            if (IsAsyncCancelled(e))
            {
                if (CanReachInternet())
                {
                    if (!CanReachInternet())
                    {
                        return;
                    }
                    // With a connection available, the user is told, the partial file under the
                    // startup path is removed and the progress labels are reset.
                    ShowMessage(Module.bu<string>(2489235152u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(1386642815u))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bt<string>(2118028168u)));
                    }
                    SetProgressBarValue(progressBar, 0);
                    SetControlText(statusLabel, Module.bv<string>(1842166688u));
                    SetControlText(speedLabel, Module.bu<string>(478830171u));
                    SetControlText(percentLabel, Module.bs<string>(718597002u));
                    SetControlText(messageLabel, "");
                    // The interface is reset only when isBusy2 is set.
                    if (isBusy2)
                    {
                        ResetInterface();
                    }
                    SetControlEnabled(cancelButton12, true);
                    return;
                }
                // Without a connection the user sees an error and the partial file is removed,
                // then control continues to the shared failure cleanup below.
                ShowMessage(Module.bu<string>(1392605816u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bu<string>(1386642815u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bv<string>(3055380544u)));
                }
            }
            else
            {
                // Success is judged only by length: with totalBytes 1000, a 1000-byte file starts
                // archive work, while a 999-byte file goes to the retry path.
                if (GetFileSize(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bu<string>(1386642815u)))) == totalBytes)
                {
                    if (!isBusy2)
                    {
                        SetControlText(statusLabel2, Module.bt<string>(4202158802u));
                    }
                    // The archive work runs on the worker, and returning here leaves the remaining
                    // UI updates to HandleWorkCompleted.
                    BackgroundWorker worker = CreateWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(RunArchiveWork));
                    AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(HandleWorkCompleted));
                    StartWorker(worker);
                    return;
                }
                // Counts 0 and 1 allow another attempt, so after two attempts the next short file
                // falls through to the failure path.
                if (retryCount21 < 2)
                {
                    retryCount21++;
                    // A directory under the startup path is removed recursively before the next
                    // attempt.
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bw<string>(1348590474u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bv<string>(2851531564u)), true);
                    }
                    SetControlText(messageLabel, Module.bw<string>(783215610u));
                    // The button is enabled just long enough to be clicked, which starts the next
                    // attempt, and is then disabled again.
                    SetControlEnabled(cancelButton12, true);
                    ClickButton(cancelButton12);
                    SetControlEnabled(cancelButton12, false);
                    return;
                }
            }
            // Shared failure path, reached when there was no connection or the attempts were used
            // up.
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bv<string>(2851531564u))))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bs<string>(1750798833u)), true);
            }
            SetControlText(speedLabel, Module.bu<string>(478830171u));
            if (!isBusy2)
            {
                ShowMessage(Module.bw<string>(2643726270u), Module.bw<string>(3031670019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(cancelButton12, true);
                SetControlText(messageLabel, "");
                logText = ConcatThreeStrings(logText, Module.bw<string>(2936466823u), GetNewLine());
                ClickButton(retryButton2);
            }
            // Resetting the counter gives the next download its own two attempts.
            retryCount21 = 0;
            SetProgressBarValue(progressBar, 0);
            SetControlText(statusLabel, Module.bs<string>(360872741u));
            SetControlText(speedLabel, Module.bw<string>(3638864962u));
            SetControlText(percentLabel, Module.bv<string>(3663837993u));
            SetControlText(messageLabel, "");
            SetControlEnabled(cancelButton12, true);
        }
        catch (Exception ex)
        {
            // The client is cleared here too, because the exception may occur before the
            // assignment in the try block.
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount21 = 0;
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bw<string>(3136968198u));
                SetControlText(speedLabel, Module.bs<string>(42642713u));
                SetControlText(percentLabel, Module.bs<string>(718597002u));
                SetControlText(messageLabel, "");
                SetControlEnabled(cancelButton12, true);
            }
            else
            {
                // In busy mode the error is appended to logText and retryButton2 is clicked
                // instead of showing a message box.
                SetControlEnabled(cancelButton12, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(2230082435u), GetNewLine());
                ClickButton(retryButton2);
            }
        }
    }
}
