/*
 * Downloads one file with a WebClient into a location under the startup path, shows live progress,
 * and checks the result once the transfer ends. StartDownload7 runs the pre-checks, handles any
 * copy already on disk, and then starts the transfer with OnDownloadCompleted41 registered as its
 * completion handler. That handler compares the file length with totalBytes, which the progress
 * handler records, and may call StartDownload7 again to retry; retryCount51 counts those retries.
 * Throughout, isBusy selects unattended behaviour (append to logText, click cancelButton3) over
 * interactive message boxes.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnDownloadCompleted41(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The running-download reference is cleared before anything else, so an early return
            // below cannot leave it set.
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            SetControlEnabled(startButton5, true);

            // Download interrupted
            if (IsDownloadCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessageBox(Module.bp<string>(402643147u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2528148532u), fileName)))
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2528148532u), fileName));
                    if (isBusy)
                        ResetUi();
                }
                else if (IsInternetAvailable())
                {
                    ShowMessageBox(Module.bn<string>(3442852752u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName)))
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName));
                    if (isBusy)
                        ResetUi();
                }
            }

            SetControlText(bytesLabel, Module.br<string>(2422875169u));
            SetControlText(speedLabel, Module.bo<string>(2517493795u));
            SetControlText(percentLabel, Module.br<string>(4018017296u));
            if (isBusy)
                SetControlText(statusGroup, Module.bn<string>(1694927791u));
            else
                SetControlText(statusGroup, Module.bq<string>(681522029u));

            // A cancelled transfer stops here, after the labels are reset, so the size check below
            // never runs on a partial file.
            if (IsDownloadCancelled(e))
                return;

            // Verify the size of the downloaded file
            while (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName))) != totalBytes)
            {
                bool offline = false;
                // This allows at most two restarts. With retryCount51 at 0, the first mismatch
                // raises it to 1 and restarts, and the second raises it to 2 and restarts. On the
                // third mismatch this loop is skipped, offline stays false, and the give-up branch
                // runs.
                while (retryCount51 < 2)
                {
                    retryCount51++;
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName)))
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName));
                    // StartDownload7 compares the status text with this same string and skips its
                    // confirmation prompt when they match, so a retry restarts without asking the
                    // user.
                    SetControlText(statusGroup, Module.bp<string>(2449340265u));
                    if (!IsInternetAvailable())
                    {
                        offline = true;
                        break;
                    }
                    // Restarts the transfer, which installs a fresh completion handler. The
                    // current completion handling ends here.
                    StartDownload7();
                    return;
                }

                if (!offline)
                {
                    // Give up after too many attempts
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName)))
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2528148532u), fileName));

                    if (isBusy)
                    {
                        SetControlEnabled(startButton5, true);
                        SetControlText(statusGroup, Module.bn<string>(1694927791u));
                        logText = ConcatThreeStrings(logText, Module.bp<string>(395872153u), GetNewLine());
                        ClickButton(cancelButton3);
                    }
                    else
                    {
                        ShowMessageBox(Module.bq<string>(1603812165u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }

                    // Zeroing the counter gives the next manual start its full two retries again.
                    retryCount51 = 0;
                    SetProgressValue(progressBar, 0);
                    SetControlEnabled(startButton5, true);
                    SetControlText(bytesLabel, Module.bq<string>(4008373805u));
                    SetControlText(speedLabel, Module.bo<string>(2517493795u));
                    SetControlText(percentLabel, Module.bq<string>(1855218488u));
                    if (isBusy)
                        SetControlText(statusGroup, Module.bp<string>(941706192u));
                    else
                        SetControlText(statusGroup, Module.bq<string>(681522029u));
                    return;
                }

                // Being offline during a retry removes the file and hands control to the cancel
                // button without showing a dialog.
                DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName));
                ClickButton(cancelButton3);
                return;
            }

            // Download completed
            if (!isBusy)
                LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(4209939432u)), fileName);
            else
                ClickButton(cancelButton3);
        }
        catch (Exception ex)
        {
            // Any exception also clears the running-download reference, so a later start is not
            // refused as already running.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton5, true);
                logText = ConcatThreeStrings(logText, Module.bo<string>(2594579792u), GetNewLine());
                ClickButton(cancelButton3);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                // The interactive error path puts the counter, progress bar and labels back to
                // their idle state.
                retryCount51 = 0;
                SetProgressValue(progressBar, 0);
                SetControlEnabled(startButton5, true);
                SetControlText(bytesLabel, Module.bp<string>(356957266u));
                SetControlText(speedLabel, Module.bo<string>(2517493795u));
                SetControlText(percentLabel, Module.bq<string>(1855218488u));
                SetControlText(statusGroup, Module.br<string>(738221537u));
            }
        }
    }

    private void StartDownload7()
    {
        try
        {
            // A download is already running
            if (HasWebClient())
            {
                ShowMessageBox(Module.bn<string>(2725134902u), Module.bn<string>(2119579768u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            PrepareDownload();

            // In unattended mode with needsCleanup set, this call only resets the UI and clears
            // the flag. If ResetUi throws, the error is shown, the flag stays set and the start
            // continues.
            if (isBusy && needsCleanup)
            {
                try
                {
                    ResetUi();
                    needsCleanup = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadServerSetting(Module.br<string>(2556340158u));

            // In unattended mode, an installDirectory2 equal to this fixed value ends the run
            // through the cancel button.
            if (isBusy && StringEquals(installDirectory2, Module.bo<string>(3919553673u)))
            {
                ClickButton(cancelButton3);
                return;
            }

            // Manual starts must be confirmed with OK; retries are recognised by the status text
            // set in OnDownloadCompleted41.
            if (StringNotEquals(GetControlText(statusGroup), Module.bp<string>(2449340265u)) && !isBusy)
            {
                if (ShowMessageBox(ConcatFourStrings(Module.br<string>(691664894u), GetNewLine(), GetNewLine(), Module.bn<string>(628680372u)), Module.bn<string>(2588187727u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) != DialogResult.OK)
                    return;
            }

            // The start button stays disabled while the download is set up and is re-enabled on
            // every early exit below.
            SetControlEnabled(startButton5, false);
            LoadConfigFields(Module.bn<string>(107247275u));

            // A copy of the file is already present
            if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName)))
            {
                // When the remote file is not newer, the existing copy is launched instead of
                // downloading again; in unattended mode the cancel button is clicked first.
                if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName), downloadUrl))
                {
                    SetControlEnabled(startButton5, true);
                    if (isBusy)
                        ClickButton(cancelButton3);
                    LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3966924407u)), fileName);
                    return;
                }

                // Unattended or paused runs replace the outdated copy without asking.
                if (isBusy || isPaused)
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName));
                }
                else
                {
                    DialogResult result = ShowMessageBox(ConcatFourStrings(Module.br<string>(1396951591u), GetNewLine(), GetNewLine(), Module.bq<string>(2743704626u)), Module.bp<string>(585386671u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No launches the existing copy, while Cancel or closing the dialog aborts.
                    // Only Yes deletes the copy and continues to the download.
                    if (result == DialogResult.No)
                    {
                        SetControlEnabled(startButton5, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3966924407u)), fileName);
                        return;
                    }
                    if (result != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton5, true);
                        return;
                    }
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName));
                }
            }

            // When this call reports false, nothing is downloaded: unattended mode logs and
            // cancels, and interactive mode shows a detailed error.
            if (!DownloadFile(downloadUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(startButton5, true);
                    logText = ConcatThreeStrings(logText, Module.br<string>(1672583064u), GetNewLine());
                    ClickButton(cancelButton3);
                }
                else
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bn<string>(115948521u), GetNewLine(), GetNewLine(), Module.bn<string>(3502274285u)), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bo<string>(3685674501u));
                    SetControlEnabled(startButton5, true);
                }
                return;
            }

            // The install directory is created on demand before the transfer starts.
            if (!DirectoryExists(installDirectory))
                CreateDirectory(installDirectory);

            WebClient client;
            // The field is set together with the local, so the running-download check sees this
            // transfer.
            webClient = client = CreateWebClient();
            try
            {
                // Handlers are attached before the transfer begins, so neither progress nor
                // completion can be missed.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted41));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged36));
                // The stopwatch supplies the elapsed time that the progress handler divides by to
                // compute speed.
                StartStopwatch(stopwatch);
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName));
            }
            finally
            {
                if (client != null)
                    DisposeObject(client);
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton5, true);
                logText = ConcatThreeStrings(logText, Module.bo<string>(2594579792u), GetNewLine());
                ClickButton(cancelButton3);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            // The start button is re-enabled on both error paths so the user can try again.
            SetControlEnabled(startButton5, true);
        }
    }

    private void OnDownloadProgressChanged37(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is received bytes / 1024 / elapsed seconds; for example, 2,097,152 bytes after 4 s
        // gives 512. The division is floating-point, so a zero elapsed time yields infinity or NaN
        // rather than throwing.
        speedLabel.Text = string.Format(Module.bq<string>(100932888u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bn<string>(899768254u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2386625858u);
        // Sizes are shown in megabytes, so 5,242,880 received bytes displays as 5.
        bytesLabel.Text = string.Format(Module.bp<string>(1415911092u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bo<string>(2161507952u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bn<string>(2088198914u)));
        // The expected total is stored on every update, because OnDownloadCompleted41 compares it
        // with the file length on disk.
        totalBytes = e.TotalBytesToReceive;
    }
}
