/*
 * Finishes an asynchronous download. It clears the client, resets the stopwatch and progress bar,
 * then branches on three checks: whether the transfer was cancelled, whether the internet is
 * reachable, and whether the file on disk matches totalBytes. A cancelled download loses its
 * partial file and shows a message. A size mismatch retries by clicking closeButton5, at most
 * twice, before reporting failure. A complete file is launched, or, when isBusy2 is set,
 * cancelButton24 is clicked instead. The state it shares with other members is webClient,
 * retryCount12, isBusy2, logText, totalBytes and fileName.
 */
using System;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnDownloadCompleted9(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            // Cleared first so the reference is dropped even on the early returns below; the catch
            // block clears it too.
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressBarValue(progressBar, 0);
            SetControlEnabled(closeButton5, true);

            // The two cancellation branches differ only in the message shown, chosen by
            // connectivity; each deletes the leftover file if it exists.
            if (IsAsyncCancelled(e) && !CanReachInternet())
            {
                ShowMessage(Module.bv<string>(327371559u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(3568210825u), fileName)))
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(3568210825u), fileName));

                if (isBusy2)
                {
                    ResetInterface();
                }
            }
            else if (IsAsyncCancelled(e) && CanReachInternet())
            {
                ShowMessage(Module.bv<string>(3242045647u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(863975474u), fileName)))
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(863975474u), fileName));

                if (isBusy2)
                {
                    ResetInterface();
                }
            }

            SetControlText(statusLabel, Module.bt<string>(2800523112u));
            SetControlText(speedLabel, Module.bu<string>(478830171u));
            SetControlText(percentLabel, Module.bu<string>(4042727670u));
            SetControlText(messageLabel, "");

            // Cancelled downloads stop here, after the labels are reset, so the size check never
            // runs on a deleted or partial file.
            if (IsAsyncCancelled(e))
            {
                return;
            }

            // Any length other than totalBytes counts as a failed download, for example 900 bytes
            // on disk when 1000 were expected.
            if (GetFileSize(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(863975474u), fileName))) != totalBytes)
            {
                // retryCount12 starts at 0, so the values 0 and 1 retry; the third mismatch falls
                // through to the failure path.
                if (retryCount12 < 2)
                {
                    retryCount12++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bt<string>(630818099u))))
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bs<string>(2905236246u)), true);

                    SetControlText(messageLabel, Module.bt<string>(725281024u));
                    SetControlEnabled(closeButton5, true);
                    // The button is enabled only for the programmatic click, then disabled so the
                    // user cannot click it while the retry is under way.
                    ClickButton(closeButton5);
                    SetControlEnabled(closeButton5, false);
                    return;
                }

                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bt<string>(630818099u))))
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bs<string>(2905236246u)), true);

                // When not busy, the failure goes to a message box; when busy, it is appended to
                // logText and cancelButton24 is clicked, so no prompt appears.
                if (!isBusy2)
                {
                    ShowMessage(Module.bw<string>(2643726270u), Module.bu<string>(1940329112u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetControlEnabled(closeButton5, true);
                    SetControlText(messageLabel, "");
                    logText = ConcatThreeStrings(logText, Module.bt<string>(1095668388u), GetNewLine());
                    ClickButton(cancelButton24);
                }

                // Reset so the next download gets the full retry budget again.
                retryCount12 = 0;
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bw<string>(3136968198u));
                SetControlText(speedLabel, Module.bw<string>(3638864962u));
                SetControlText(percentLabel, Module.bv<string>(3663837993u));
                SetControlText(messageLabel, "");
                SetControlEnabled(closeButton5, true);
                return;
            }

            SetControlEnabled(closeButton5, true);
            // A verified file is launched only when isBusy2 is false.
            if (isBusy2)
            {
                ClickButton(cancelButton24);
            }
            else
            {
                LaunchExecutable(ConcatStrings(GetStartupPath(), Module.bt<string>(630818099u)), fileName);
            }
        }
        catch (Exception ex)
        {
            // Exceptions end the same way as a final size failure: a message box when not busy, or
            // a log entry plus a cancel click when busy.
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount12 = 0;
                SetProgressBarValue(progressBar, 0);
                SetControlText(statusLabel, Module.bs<string>(360872741u));
                SetControlText(speedLabel, Module.bs<string>(42642713u));
                SetControlText(percentLabel, Module.bw<string>(251061805u));
                SetControlText(messageLabel, "");
                SetControlEnabled(closeButton5, true);
            }
            else
            {
                SetControlEnabled(closeButton5, true);
                logText = ConcatThreeStrings(logText, Module.bw<string>(3151355714u), GetNewLine());
                ClickButton(cancelButton24);
            }
        }
    }
}
