/*
 * Runs a download-and-extract sequence for a Windows Forms window. A click handler refuses to
 * start while webClient is set, prepares the target folder, asks what to do with an existing copy,
 * and starts an asynchronous WebClient download. A progress handler fills the speed, percent and
 * size labels and records the expected size in totalBytes. Completion handlers clear webClient and
 * the stopwatch, clean up after a cancel, compare the saved file's length with totalBytes, and
 * then retry, give up, or hand the file to a BackgroundWorker for extraction. When isBusy is set,
 * failures are appended to logText and passed on by a button click instead of a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler shaped like OnDownloadCompleted5, but it drives AboutOkButton, counts
    /// retries in FontSize and extracts with ExtractAllEntries.
    /// </summary>
    private void OnPrepareCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset and webClient cleared first, on every path, so a later start
            // is not refused as still running.
            ResetStopwatch(stopwatch);
            webClient = null;
            // A cancelled transfer is split by connectivity only to pick the message; both
            // branches delete the partial file and reset the progress labels.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bs<string>(1656933268u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(1955148877u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3796341406u), fileName));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
                SetControlText(speedLabel2, Module.bw<string>(933747176u));
                SetControlText(percentLabel2, Module.bu<string>(2562652918u));
                SetControlText(messageLabel, "");
                // With isBusy set, the pending run's state is also reset so it does not wait on a
                // cancelled transfer.
                if (isBusy)
                {
                    ResetRecordingState();
                }
                SetControlEnabled(AboutOkButton, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bw<string>(3444269899u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3540256682u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3540256682u), fileName));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
                SetControlText(speedLabel2, Module.bw<string>(933747176u));
                SetControlText(percentLabel2, Module.bs<string>(4265007045u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetRecordingState();
                }
                SetControlEnabled(AboutOkButton, true);
            }
            else if (!IsCancelled(e))
            {
                // Not cancelled: the saved file's length is checked against totalBytes, the last
                // total reported by the progress handler.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(3796341406u), fileName))) != totalBytes)
                {
                    // FontSize counts retries. Starting from 0, the first two mismatches raise it
                    // to 1 and then 2 and retry; the third finds 2 and gives up, so three short
                    // files end the attempt.
                    if (FontSize >= 2)
                    {
                        if (isBusy)
                        {
                            SetControlEnabled(AboutOkButton, true);
                            logText = ConcatThreeStrings(logText, Module.bu<string>(4191623474u), GetNewLine());
                            ClickButton(AboutLinkButton);
                        }
                        else
                        {
                            ShowMessageWithDefaultButton(Module.bs<string>(2142630551u), Module.bv<string>(4036657852u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        // The counter goes back to 0 so the next attempt gets its full retries
                        // again.
                        FontSize = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                        SetControlText(speedLabel2, Module.bt<string>(2046252179u));
                        SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                        SetControlText(messageLabel, "");
                        SetControlEnabled(AboutOkButton, true);
                    }
                    else
                    {
                        // The working folder is removed before the retry so no part of the short
                        // download is left behind.
                        FontSize++;
                        if (DirectoryExists(ConcatText(GetStartupPath(), Module.bt<string>(2947053803u))))
                        {
                            DeleteDirectory(ConcatText(GetStartupPath(), Module.bu<string>(743836277u)), true);
                        }
                        SetControlText(messageLabel, Module.bt<string>(2825722322u));
                        SetControlEnabled(AboutOkButton, true);
                        // AboutOkButton is enabled around the click and disabled again so it
                        // cannot be pressed while the retried transfer runs.
                        ClickButton(AboutOkButton);
                        SetControlEnabled(AboutOkButton, false);
                    }
                }
                else
                {
                    SetControlText(statusLabel, Module.bt<string>(789996197u));
                    // Extraction runs on a worker thread so the window keeps responding;
                    // OnOperationCompleted takes over when it finishes.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractAllEntries));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnOperationCompleted));
                    RunWorkerAsync(worker);
                }
            }
        }
        catch (Exception ex)
        {
            // Clearing webClient here lets the next start go ahead even though this completion
            // failed.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(AboutOkButton, true);
                logText = ConcatThreeStrings(logText, Module.bu<string>(4191623474u), GetNewLine());
                ClickButton(AboutLinkButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(AboutOkButton, true);
            }
        }
    }

    /// <summary>
    /// Start handler: nothing is sent if webClient is still set from an earlier transfer.
    /// </summary>
    private void OnDownloadClicked(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton(Module.bv<string>(2417737408u), Module.bs<string>(539719851u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // AboutLinkButton stays disabled while a transfer is running; every early return
            // re-enables it.
            SetControlEnabled(AboutLinkButton, false);
            LoadConfigXml(Module.bs<string>(4182778060u));
            // The download folder is created when missing so the async download has somewhere to
            // write.
            if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bs<string>(268255358u))))
            {
                CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(929418867u)));
            }
            if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1645190057u), targetPath)))
            {
                DialogResult result = ShowMessageWithDefaultButton(Module.bu<string>(4084714389u), Module.bw<string>(3726997666u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                // No keeps the existing copy and opens it with LaunchProcess; Cancel or a closed
                // dialog just returns; only Yes clears the folder and downloads again.
                if (result == DialogResult.No)
                {
                    SetControlEnabled(AboutLinkButton, true);
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bv<string>(3525741221u)), targetPath);
                    return;
                }
                if (result != DialogResult.Yes)
                {
                    SetControlEnabled(AboutLinkButton, true);
                    return;
                }
                // Deleting recursively and then recreating leaves an empty folder for the new
                // file.
                DeleteDirectory(ConcatText(GetStartupPath(), Module.bv<string>(3525741221u)), true);
                CreateDirectory(ConcatText(GetStartupPath(), Module.bv<string>(3525741221u)));
            }
            // A false result stops here; with isBusy set the failure goes to logText and
            // PrintButton is clicked instead of a dialog.
            if (!DownloadFile(sourceUrl))
            {
                if (!isBusy)
                {
                    ShowMessageWithOptions(ConcatFourStrings(Module.bv<string>(1122876028u), GetNewLine(), GetNewLine(), Module.bw<string>(35105312u)), Module.bs<string>(1441603817u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bs<string>(974106165u));
                    SetControlEnabled(AboutLinkButton, true);
                }
                else
                {
                    SetControlEnabled(AboutLinkButton, true);
                    logText = ConcatThreeStrings(logText, Module.bs<string>(648699952u), GetNewLine());
                    ClickButton(PrintButton);
                }
                return;
            }
            // The client is kept in webClient as well, so the HasWebClient check refuses a second
            // start until a completion handler clears it.
            WebClient client = webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted5));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged6));
                // The stopwatch starts just before the transfer because the progress handler
                // divides by its elapsed time.
                StartStopwatch(stopwatch);
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bu<string>(12338942u), fileName));
            }
            finally
            {
                if (client != null)
                {
                    DisposeObject(client);
                }
            }
        }
        catch (Exception ex)
        {
            // Clearing webClient lets the user try again after a failed start.
            webClient = null;
            if (!isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(AboutLinkButton, true);
            }
            else
            {
                SetControlEnabled(AboutLinkButton, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(903475067u), GetNewLine());
                ClickButton(PrintButton);
            }
        }
    }

    private void OnDownloadProgressChanged6(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received / 1024 / elapsed seconds, so 2,097,152 bytes after 4 seconds
        // gives 2048 / 4 = 512. At zero elapsed seconds the double division gives infinity instead
        // of throwing.
        speedLabel2.Text = string.Format(Module.bs<string>(190193273u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bt<string>(2951189295u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bs<string>(2527899218u);
        // Sizes are shown in MiB: 5,242,880 bytes / 1024 / 1024 = 5.
        bytesLabel2.Text = string.Format(Module.bs<string>(135154892u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bs<string>(4049677594u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bt<string>(421087313u)));
        // totalBytes is overwritten on every progress event; the completion handler compares it
        // with the file length.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the transfer started in OnDownloadClicked, raised on cancel, failure
    /// or success.
    /// </summary>
    private void OnDownloadCompleted5(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            // The same cancel cleanup as in OnPrepareCompleted, using AboutLinkButton and the
            // download file path.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bt<string>(1669582159u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1645190057u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2103426826u), fileName));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
                SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetRecordingState();
                }
                SetControlEnabled(AboutLinkButton, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bv<string>(982771238u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(1645190057u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(12338942u), fileName));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bw<string>(1266035449u));
                SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                SetControlText(percentLabel2, Module.bs<string>(4265007045u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetRecordingState();
                }
                SetControlEnabled(AboutLinkButton, true);
            }
            else if (!IsCancelled(e))
            {
                // The length check guards against a short file: any difference from the last
                // reported totalBytes counts as a failed download.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2103426826u), fileName))) != totalBytes)
                {
                    // LineCount counts retries the same way: from 0 up to 2 the download is
                    // repeated, and at 2 it gives up and resets to 0.
                    if (LineCount >= 2)
                    {
                        if (!isBusy)
                        {
                            ShowMessageWithDefaultButton(Module.bu<string>(357327888u), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        else
                        {
                            SetControlEnabled(AboutLinkButton, true);
                            logText = ConcatThreeStrings(logText, Module.bw<string>(1312901784u), GetNewLine());
                            ClickButton(PrintButton);
                        }
                        LineCount = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
                        SetControlText(speedLabel2, Module.bw<string>(933747176u));
                        SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                        SetControlText(messageLabel, "");
                        SetControlEnabled(AboutLinkButton, true);
                    }
                    else
                    {
                        LineCount++;
                        // The download folder is removed so the retry starts from an empty
                        // location.
                        if (DirectoryExists(ConcatText(GetStartupPath(), Module.bw<string>(3552637838u))))
                        {
                            DeleteDirectory(ConcatText(GetStartupPath(), Module.bs<string>(268255358u)), true);
                        }
                        SetControlText(messageLabel, Module.bv<string>(3329105981u));
                        SetControlEnabled(AboutLinkButton, true);
                        // AboutLinkButton is enabled for the click and disabled again so the
                        // retried download cannot be started twice.
                        ClickButton(AboutLinkButton);
                        SetControlEnabled(AboutLinkButton, false);
                    }
                }
                else
                {
                    SetControlText(statusLabel, Module.bt<string>(789996197u));
                    BackgroundWorker worker = CreateBackgroundWorker();
                    // The file reached its expected size, so ExtractArchiveWork unpacks it on a
                    // worker thread and OnExtractCompleted3 handles the end.
                    AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractArchiveWork));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnExtractCompleted3));
                    RunWorkerAsync(worker);
                }
            }
        }
        catch (Exception ex)
        {
            // webClient is cleared here too so a failed completion does not block the next start.
            webClient = null;
            if (!isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(AboutLinkButton, true);
            }
            else
            {
                SetControlEnabled(AboutLinkButton, true);
                logText = ConcatThreeStrings(logText, Module.bt<string>(2193713763u), GetNewLine());
                ClickButton(PrintButton);
            }
        }
    }
}
