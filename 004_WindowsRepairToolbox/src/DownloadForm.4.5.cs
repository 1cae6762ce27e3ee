/*
 * Handles the progress and completion events of one asynchronous download on the form. The
 * progress handler updates the speed, percent and size labels and stores the expected byte total
 * in totalBytes. The completion handler compares the downloaded file's size with that total. On a
 * match it starts a BackgroundWorker running DoArchiveWork, with HandleBuildCompleted as its
 * completion handler. On a mismatch it retries, up to a limit kept in Counter05, and a cancelled
 * download resets the progress display.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Management;
using System.Xml.Serialization;
using System.Security.Cryptography;
using Microsoft.Win32;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs when the download finishes, fails or is cancelled. The stopwatch is reset and webClient
    /// cleared before anything else, so both are done on every path, including the early returns.
    /// </summary>
    void OnDownloadCompleted4(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            // A cancelled download with no connection ends here without changing any label or
            // button.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                return;
            }
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    return;
                }
                ShowMessageBox(Module.bx<string>(1870294334u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                // A leftover partial file in the startup folder is removed after a cancel, so a
                // later download starts from nothing.
                if (FileExists(JoinPaths(GetStartupPath(), Module.cc<string>(2421057591u))))
                {
                    DeleteFile(JoinPaths(GetStartupPath(), Module.cb<string>(2967800231u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, Module.cc<string>(1005658685u));
                SetControlText(speedLabel2, Module.bz<string>(2578376930u));
                SetControlText(percentLabel2, Module.ca<string>(561648115u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetStatusLabels();
                }
                SetControlEnabled(cancelButton4, true);
                return;
            }

            // totalBytes holds the last total the progress handler reported. For example, a
            // reported 10,485,760 bytes against a 10,000,000 byte file takes the mismatch branch.
            if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), Module.ca<string>(1235041u)))) != totalBytes)
            {
                // Counter05 counts mismatched attempts. At 0 or 1 it is incremented and the
                // download is retried, so the third mismatch in a row gives up and resets it to 0.
                if (Counter05 >= 2)
                {
                    if (!isBusy)
                    {
                        ShowMessageBox(Module.ca<string>(3718600298u), Module.bz<string>(3695206019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        // In busy mode no dialog is shown: the failure is appended to logText and
                        // the download is started again through downloadButton2.
                        SetControlEnabled(cancelButton4, true);
                        SetControlText(messageLabel, "");
                        logText = JoinThreeStrings(logText, Module.bx<string>(764965345u), GetNewLine());
                        ClickButton(downloadButton2);
                    }
                    Counter05 = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(sizeLabel, Module.bz<string>(3368758243u));
                    SetControlText(speedLabel2, Module.ca<string>(1615238766u));
                    SetControlText(percentLabel2, Module.bx<string>(3999527620u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(cancelButton4, true);
                }
                else
                {
                    Counter05++;
                    // A directory in the startup folder is deleted recursively before the retry.
                    if (DirectoryExists(JoinPaths(GetStartupPath(), Module.cb<string>(3085585275u))))
                    {
                        DeleteDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(1620968421u)), true);
                    }
                    SetControlText(messageLabel, Module.bx<string>(2897006379u));
                    SetControlEnabled(cancelButton4, true);
                    // The cancel button is enabled only for this programmatic click and disabled
                    // again straight after it.
                    ClickButton(cancelButton4);
                    SetControlEnabled(cancelButton4, false);
                }
            }
            else
            {
                if (!isBusy)
                {
                    SetControlText(statusLabel, Module.cc<string>(2975914628u));
                }
                // The archive step runs on the worker's thread, off the UI thread.
                // HandleBuildCompleted is called once DoArchiveWork ends.
                System.ComponentModel.BackgroundWorker worker = CreateWorker();
                AddDoWorkHandler(worker, new System.ComponentModel.DoWorkEventHandler(DoArchiveWork));
                AddCompletedHandler(worker, new System.ComponentModel.RunWorkerCompletedEventHandler(HandleBuildCompleted));
                StartWorker(worker);
            }
        }
        catch (Exception ex)
        {
            // The exception path also clears webClient. In busy mode it logs and restarts the
            // download instead of showing the message.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(cancelButton4, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(1175852828u), GetNewLine());
                ClickButton(downloadButton2);
            }
            SetControlEnabled(cancelButton4, true);
        }
    }

    void OnDownloadProgressChanged4(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received / 1024 / elapsed seconds. For example, 2,048,000 bytes after 4 s
        // gives 500. A zero elapsed time gives an infinite double, not an exception.
        speedLabel2.Text = string.Format(Module.cc<string>(330982039u), (object)(GetBytesReceived(e) / 1024.0 / GetElapsed(stopwatch).TotalSeconds).ToString(Module.bx<string>(59296874u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bz<string>(4236692726u);
        // Sizes are shown in MiB. For example, 5,242,880 bytes is 5.
        sizeLabel.Text = string.Format(Module.bx<string>(2947545843u), (object)(e.BytesReceived / 1024.0 / 1024.0).ToString(Module.cc<string>(4146828848u)), (object)(e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.cb<string>(556354636u)));
        // This value is what the completion handler checks the file size against.
        totalBytes = e.TotalBytesToReceive;
    }
}
