/*
 * Handles the end of an asynchronous file download on this form. A cancelled download deletes the
 * partial file and resets the progress controls, and the message shown depends on the internet
 * check. A download whose file length on disk equals totalBytes is passed to a BackgroundWorker,
 * which extracts it and reports back to OnExtractionCompleted. Any other size counts as a failed
 * download: it is retried by clicking startButton3 until retryCount16 reaches 2, and after that
 * the counter and the UI are reset. When isBusy is set, failures are appended to logText and
 * ToggleButton30 is clicked instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnDownloadCompleted12(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch and webClient are cleared before any branch runs, so the cancel,
            // success and failure paths all start with no client referenced.
            ResetStopwatch(stopwatch);
            webClient = null;
            if (IsDownloadCancelled(e))
            {
                // The two branches call IsInternetAvailable separately. They differ only in the
                // message box icon and the strings they show.
                if (!IsInternetAvailable())
                {
                    ShowMessageBox(Module.bp<string>(402643147U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(3374087073U))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3705492690U)));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bp<string>(356957266U));
                    SetControlText(speedLabel2, Module.bo<string>(2517493795U));
                    SetControlText(percentLabel2, Module.bo<string>(714427400U));
                    SetControlText(messageLabel, "");
                    // ResetUi runs only in busy mode. Otherwise only the individual controls above
                    // are reset.
                    if (isBusy)
                    {
                        ResetUi();
                    }
                    SetControlEnabled(startButton3, true);
                }
                else if (IsInternetAvailable())
                {
                    ShowMessageBox(Module.bo<string>(2455714U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(3374087073U))))
                    {
                        DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(3374087073U)));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bo<string>(2494356615U));
                    SetControlText(speedLabel2, Module.bq<string>(2276774881U));
                    SetControlText(percentLabel2, Module.bq<string>(1855218488U));
                    SetControlText(messageLabel, "");
                    if (isBusy)
                    {
                        ResetUi();
                    }
                    SetControlEnabled(startButton3, true);
                }
                return;
            }

            // Success is judged only by comparing the length on disk with totalBytes. For example,
            // with totalBytes 1000 a 1000-byte file is extracted, while a 998-byte file falls
            // through to the retry branch.
            if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bn<string>(1722266853U)))) == totalBytes)
            {
                if (!isBusy)
                {
                    SetControlText(statusLabel4, Module.bq<string>(3301381075U));
                }
                BackgroundWorker worker = CreateWorker();
                // The DoWork delegate is cached in HandlerCache.BackgroundJobHandler10, so it is
                // created once on first use and reused by later downloads.
                AddDoWorkHandler(worker, HandlerCache.BackgroundJobHandler10 ?? (HandlerCache.BackgroundJobHandler10 = new DoWorkEventHandler(HandlerCache.Instance.ExtractArchiveToTarget)));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnExtractionCompleted));
                RunWorkerAsync(worker);
                return;
            }

            // Values 0 and 1 allow a retry. Trace: the first failure moves the count from 0 to 1
            // and retries, the second moves it from 1 to 2 and retries, and the third fails the
            // check and gives up, so a download is attempted at most three times.
            if (retryCount16 < 2)
            {
                retryCount16++;
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3857005408U))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(546579231U)), true);
                }
                SetControlText(messageLabel, Module.bp<string>(1834768102U));
                // startButton3 is enabled just before the programmatic click and disabled right
                // after it, so the retry starts while the button stays unavailable during the new
                // download.
                SetControlEnabled(startButton3, true);
                ClickButton(startButton3);
                SetControlEnabled(startButton3, false);
                return;
            }

            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3857005408U))))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3857005408U)), true);
            }
            if (!isBusy)
            {
                ShowMessageBox(Module.bo<string>(1880214543U), Module.bn<string>(2271122967U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(startButton3, true);
                SetControlText(messageLabel, "");
                logText = ConcatThreeStrings(logText, Module.br<string>(1209726397U), GetNewLine());
                ClickButton(ToggleButton30);
            }
            // Resetting the counter gives the next manual start a fresh set of two retries.
            retryCount16 = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bq<string>(4008373805U));
            SetControlText(speedLabel2, Module.bp<string>(3926238014U));
            SetControlText(percentLabel2, Module.bo<string>(714427400U));
            SetControlText(messageLabel, "");
            SetControlEnabled(startButton3, true);
        }
        catch (Exception ex)
        {
            // An exception may be thrown before the earlier clearing ran, so webClient is cleared
            // again here.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton3, true);
                logText = ConcatThreeStrings(logText, Module.bn<string>(3307926473U), GetNewLine());
                ClickButton(ToggleButton30);
            }
            else
            {
                // Outside busy mode the exception text is shown and the same reset as the final
                // failure branch is applied. In busy mode retryCount16 is left unchanged.
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount16 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bn<string>(3327349861U));
                SetControlText(speedLabel2, Module.bo<string>(2517493795U));
                SetControlText(percentLabel2, Module.bo<string>(714427400U));
                SetControlText(messageLabel, "");
                SetControlEnabled(startButton3, true);
            }
        }
    }
}
