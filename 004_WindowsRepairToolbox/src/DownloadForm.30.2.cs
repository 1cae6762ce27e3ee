/*
 * Runs a file download behind this form, from the start click to the finished file on disk. The
 * start handler works in folders under the startup path. It decides whether to reuse an existing
 * archive, ask the user, or fetch again, then starts an asynchronous WebClient download with a
 * progress handler attached. The progress handler updates the speed, percent and size labels and
 * stores the expected size in totalBytes. The completion handler checks the saved file's length
 * against totalBytes, retries twice on a mismatch and otherwise reports failure. Whenever isBusy
 * is set, failures are appended to logText and a button is clicked instead of showing a message
 * box.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnDownloadCompleted27(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The field is dropped before anything else, and again in the catch block, so it no
            // longer refers to the finished client whichever way this handler ends.
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(ToggleButton45, true);
            // A cancelled download skips the size check and the retries and falls straight through
            // to the failure reporting further down.
            if (!IsDownloadCancelled(e))
            {
                SetControlText(bytesLabel2, Module.br<string>(2422875169u));
                SetControlText(speedLabel2, Module.bn<string>(992591537u));
                SetControlText(percentLabel2, Module.br<string>(4018017296u));
                SetControlText(messageLabel, "");
                // Success means the saved file's length equals totalBytes, the value the progress
                // handler last read from TotalBytesToReceive. For example, a reported 5,242,880
                // bytes with a 5,242,880-byte file on disk counts as complete.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.br<string>(2572691224u), fileName))) == totalBytes)
                {
                    SetControlEnabled(ToggleButton45, true);
                    // Once the file is complete, isBusy chooses between clicking CloseButton and
                    // launching the downloaded file.
                    if (isBusy)
                    {
                        ClickButton(CloseButton);
                    }
                    else
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(1120753511u)), fileName);
                    }
                    return;
                }
                // Each mismatch below the limit counts as a retry. Trace: a first mismatch moves
                // the count from 0 to 1 and retries, a second moves it to 2 and retries, and a
                // third finds 2, which is not less than 2, so it falls through to the failure
                // path.
                if (retryCount33 < 2)
                {
                    retryCount33++;
                    // The partial download folder is deleted recursively before retrying, so the
                    // next attempt starts empty.
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(2090434323u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(329878551u)), true);
                    }
                    SetControlText(messageLabel, Module.bn<string>(1443880959u));
                    // The toggle button is enabled around the click that starts the retry and left
                    // disabled afterwards.
                    SetControlEnabled(ToggleButton45, true);
                    ClickButton(ToggleButton45);
                    SetControlEnabled(ToggleButton45, false);
                    return;
                }
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(2090434323u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3254910392u)), true);
                }
            }
            // Reached on cancellation or once the retries are used up.
            if (isBusy)
            {
                SetControlEnabled(ToggleButton45, true);
                SetControlText(messageLabel, "");
                logText = ConcatThreeStrings(logText, Module.bq<string>(2611064328u), GetNewLine());
                ClickButton(CloseButton);
            }
            else
            {
                ShowMessageBox(Module.br<string>(1916564329u), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            // The counter is reset here so the next start again gets two retries.
            retryCount33 = 0;
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(ToggleButton45, true);
            SetControlText(bytesLabel2, Module.br<string>(2422875169u));
            SetControlText(speedLabel2, Module.bo<string>(2517493795u));
            SetControlText(percentLabel2, Module.br<string>(4018017296u));
            SetControlText(messageLabel, "");
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(ToggleButton45, true);
                logText = ConcatThreeStrings(logText, Module.bq<string>(2611064328u), GetNewLine());
                ClickButton(CloseButton);
                return;
            }
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            retryCount33 = 0;
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(ToggleButton45, true);
            // The catch path resets the same labels as the normal failure path, and also zeroes
            // retryCount33, unless isBusy returned early above.
            SetControlText(bytesLabel2, Module.bp<string>(356957266u));
            SetControlText(speedLabel2, Module.bo<string>(2517493795u));
            SetControlText(percentLabel2, Module.br<string>(4018017296u));
            SetControlText(messageLabel, "");
        }
    }

    private void OnStartClicked4(object sender, EventArgs e)
    {
        try
        {
            // A start click is refused with a message while HasWebClient reports a client.
            if (HasWebClient())
            {
                ShowMessageBox(Module.br<string>(1684886340u), Module.bn<string>(2119579768u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            afb();
            // When both flags are set, the click only resets the UI and clears needsCleanup. If
            // ResetUi throws, the error is shown and the normal start continues.
            if (isBusy && needsCleanup)
            {
                try
                {
                    ResetUi();
                    needsCleanup = false;
                    return;
                }
                catch (Exception resetError)
                {
                    ShowMessageBox(GetExceptionMessage(resetError), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            LoadServerSetting(Module.bp<string>(3225581637u));

            // This starts equal to isBusy, so with isBusy set the whole folder and prompt block is
            // skipped and control goes straight to the installDirectory2 check.
            bool checkInstallDirectory = isBusy;
            if (!checkInstallDirectory)
            {
                SetControlEnabled(CloseButton, false);
                LoadConfigFields(Module.bq<string>(1348926084u));
                string archivePath = ConcatThreeStrings(GetStartupPath(), Module.bp<string>(2108388906u), fileName);
                // Folder missing: create it. Folder present but no archive: recreate it empty.
                // Archive present and not older than the remote one: launch the existing copy,
                // choosing the launch path by OS bitness, and stop. Remote newer while isPaused:
                // recreate without asking. Otherwise ask the user.
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.br<string>(3741833210u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1754349324u)));
                }
                else if (!FileExists(archivePath))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1639921082u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(4005187854u)));
                }
                else if (!IsRemoteFileNewer(archivePath, downloadUrl))
                {
                    SetControlEnabled(CloseButton, true);
                    if (isBusy)
                    {
                        ClickButton(ToggleButton13);
                    }
                    else if (Is64BitOperatingSystem())
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3085621937u)), fileName);
                    }
                    else
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(2405031357u)), fileName);
                    }
                    return;
                }
                else if (isBusy || isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1754349324u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(4005187854u)));
                }
                else
                {
                    DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bq<string>(4042403819u), GetNewLine(), GetNewLine(), Module.bn<string>(4279413668u)), Module.bn<string>(2406666908u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No on a 32-bit OS launches the existing file. On a 64-bit OS, No instead
                    // sets checkInstallDirectory so the download is skipped and only the directory
                    // check below applies.
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(CloseButton, true);
                        if (!Is64BitOperatingSystem())
                        {
                            LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(1699144311u)), fileName);
                            return;
                        }
                        checkInstallDirectory = true;
                    }
                    else if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(CloseButton, true);
                        return;
                    }
                    else
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(3209224511u)), true);
                        CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(1639921082u)));
                    }
                }

                // DownloadFile runs only when no install-directory check is pending. When it
                // returns false, the failure is reported and nothing further is started.
                if (!checkInstallDirectory && !DownloadFile(downloadUrl))
                {
                    if (!isBusy)
                    {
                        ShowMessageBoxFull(ConcatFourStrings(Module.br<string>(2733811933u), GetNewLine(), GetNewLine(), Module.bq<string>(4053747157u)), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.br<string>(538746369u));
                        SetControlEnabled(CloseButton, true);
                    }
                    else
                    {
                        SetControlEnabled(CloseButton, true);
                        logText = ConcatThreeStrings(logText, Module.bn<string>(1163474169u), GetNewLine());
                        ClickButton(ToggleButton13);
                    }
                    return;
                }
            }

            // On the isBusy path, or after No on a 64-bit OS, the download only proceeds when
            // installDirectory2 matches the configured value. Otherwise CloseButton is re-enabled
            // and the click ends.
            if (checkInstallDirectory && !StringEquals(installDirectory2, Module.br<string>(1006203439u)))
            {
                SetControlEnabled(CloseButton, true);
                return;
            }

            // The new client is stored in webClient before the handlers are attached. Completion
            // is routed to OnCheckCompleted, and progress to OnDownloadProgressChanged23, which
            // the stopwatch started just before times.
            WebClient client = CreateWebClient();
            webClient = client;
            try
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCheckCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged23));
                StartStopwatch(stopwatch);
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bp<string>(2610933597u)));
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
            // An exception anywhere in the start sequence clears webClient and always leaves
            // CloseButton enabled. Only the message or log entry depends on isBusy.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(CloseButton, true);
                logText = ConcatThreeStrings(logText, Module.bo<string>(1676007131u), GetNewLine());
                ClickButton(ToggleButton13);
            }
            SetControlEnabled(CloseButton, true);
        }
    }

    private void OnDownloadProgressChanged23(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and then by elapsed seconds, in KB per second.
        // For example, 2,097,152 bytes after 4 seconds gives 512.
        speedLabel2.Text = string.Format(Module.bq<string>(100932888u), (object)(GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bo<string>(1301405084u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(963252592u);
        // Both sizes are bytes divided by 1024 twice. For example, 5,242,880 bytes shows as 5.
        bytesLabel2.Text = string.Format(Module.bq<string>(1410975419u), (object)(e.BytesReceived / 1024d / 1024d).ToString(Module.bp<string>(2671074553u)), (object)(e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(3564130736u)));
        // totalBytes is overwritten on every progress event. If the server sends no length,
        // TotalBytesToReceive is -1, and the completion handler's length comparison cannot match.
        totalBytes = e.TotalBytesToReceive;
    }
}
