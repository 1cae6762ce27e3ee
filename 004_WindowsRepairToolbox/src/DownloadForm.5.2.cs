/*
 * Runs one file download from the form. StartDownload2 checks that no download is running,
 * prepares a folder under the startup path, and decides whether to reuse a local copy or download
 * again. For a new download it creates a WebClient, attaches handlers and starts the transfer
 * asynchronously. DownloadProgressChanged updates the speed, percent and size labels and records
 * totalBytes, which DownloadCompleted later compares with the saved file's length to decide
 * between retrying, reporting failure or launching. When isBusy is set, failures are appended to
 * logText and the flow moves on by clicking another button instead of waiting on dialogs.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;


public partial class DownloadForm : Form
{
    #region Classic_Button_Visual

    /// <summary>
    /// Completion handler that puts the download UI back to idle, then sorts the outcome into
    /// cancelled, size mismatch or success, retrying a short download up to twice.
    /// </summary>
    private void DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Cleared before anything else so that no path, including the catch block, keeps a
            // reference to the finished client.
            webClient = null;

            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(ToggleButton41, true);

            // The two cancelled branches differ only by connectivity: each shows its own message
            // and icon, deletes the file if present, and resets the UI when isBusy is set.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bn<string>(3068303400u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(624722535u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(874132759u)));
                }

                if (isBusy)
                {
                    ResetUi();
                }
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.br<string>(2947088310u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

                if (FileExists(ConcatStrings(GetStartupPath(), Module.bn<string>(624722535u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(1362046648u)));
                }

                if (isBusy)
                {
                    ResetUi();
                }
            }

            // Labels go back to their default texts on every non-throwing path, including
            // cancellation, before the early return below.
            SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
            SetControlText(speedLabel2, Module.bq<string>(2276774881u));
            SetControlText(percentLabel2, Module.bn<string>(2462748266u));
            SetControlText(messageLabel, "");

            if (IsDownloadCancelled(e))
            {
                return;
            }

            // totalBytes is the last TotalBytesToReceive seen by DownloadProgressChanged. For
            // example, if the server reported 5,242,880 bytes but only 4,000,000 were written,
            // this branch runs.
            if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.br<string>(3145012243u)))) != totalBytes)
            {
                // Allows two retries. The first mismatch moves the count from 0 to 1 and the
                // second from 1 to 2; both retry. On the third mismatch the count is 2, so the
                // code falls through and gives up.
                if (retryCount3 < 2)
                {
                    retryCount3++;

                    // The target folder is removed before retrying so the new attempt starts
                    // without the partial result.
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(1706969212u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(1706969212u)), true);
                    }

                    SetControlText(messageLabel, Module.bq<string>(2195518628u));
                    // The button is enabled only for the programmatic click that restarts the
                    // download, then disabled again while that attempt runs.
                    SetControlEnabled(ToggleButton41, true);
                    ClickButton(ToggleButton41);
                    SetControlEnabled(ToggleButton41, false);
                    return;
                }

                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(118447247u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1641168286u)), true);
                }

                // Giving up: interactive use gets a dialog, while isBusy mode logs the failure and
                // continues by clicking ToggleButton16.
                if (isBusy == false)
                {
                    ShowMessageBox(Module.bq<string>(1603812165u), Module.bq<string>(541696199u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetControlEnabled(ToggleButton41, true);
                    SetControlText(messageLabel, "");
                    logText = ConcatThreeStrings(logText, Module.bq<string>(3893087538u), GetNewLine());
                    ClickButton(ToggleButton16);
                }

                // The counter is reset so the next download gets its own two retries.
                retryCount3 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlEnabled(ToggleButton41, true);
                SetControlText(bytesLabel2, Module.bo<string>(2494356615u));
                SetControlText(speedLabel2, Module.bo<string>(2517493795u));
                SetControlText(percentLabel2, Module.bp<string>(3154865585u));
                SetControlText(messageLabel, "");
                return;
            }

            // Success path: the size matched, so the file is launched interactively or the isBusy
            // flow moves on to the next step.
            SetControlEnabled(ToggleButton41, true);

            if (isBusy == false)
            {
                LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(118447247u)), Module.bn<string>(2728475077u));
            }
            else
            {
                ClickButton(ToggleButton16);
            }
        }
        catch (Exception exc)
        {
            // Any exception ends the attempt. In isBusy mode it is logged and the flow still
            // advances, and every case shows the message and restores the idle UI.
            webClient = null;

            if (isBusy == true)
            {
                SetControlEnabled(ToggleButton41, true);
                logText = ConcatThreeStrings(logText, Module.bp<string>(832569735u), GetNewLine());
                ClickButton(ToggleButton16);
            }

            ShowMessageBox(GetExceptionMessage(exc), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

            retryCount3 = 0;
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(ToggleButton41, true);
            SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
            SetControlText(speedLabel2, Module.bq<string>(2276774881u));
            SetControlText(percentLabel2, Module.br<string>(4018017296u));
            SetControlText(messageLabel, "");
        }
    }

    /// <summary>
    /// Entry point for a download. It decides between resetting, skipping, reusing a local file or
    /// downloading, then starts the asynchronous transfer whose progress is reported to
    /// DownloadProgressChanged.
    /// </summary>
    private void StartDownload2(object sender, EventArgs e)
    {
        WebClient client = null;

        try
        {
            // Refuses to start while a client already exists, so only one download runs at a time.
            if (HasWebClient() == true)
            {
                ShowMessageBox(Module.br<string>(1684886340u), Module.bn<string>(2119579768u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            PrepareDownload();

            // A pending cleanup in isBusy mode only resets the UI and stops. needsCleanup is
            // cleared only if ResetUi succeeds; otherwise the error is shown and execution
            // continues below.
            if (isBusy == true && needsCleanup == true)
            {
                try
                {
                    ResetUi();
                    needsCleanup = false;
                    return;
                }
                catch (Exception exc)
                {
                    ShowMessageBox(GetExceptionMessage(exc), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadServerSetting(Module.bp<string>(3827676653u));

            // In isBusy mode, when installDirectory2 equals a fixed value, the download is skipped
            // and control passes to startButton11.
            if (isBusy == true && StringEquals(installDirectory2, Module.bo<string>(3919553673u)))
            {
                ClickButton(startButton11);
                return;
            }

            // ToggleButton16 stays disabled until the outcome is known. Every return below
            // re-enables it, except where a path hands over to startButton11 or the async download
            // is started.
            SetControlEnabled(ToggleButton16, false);
            LoadConfigFields(Module.bo<string>(1705298932u));

            // Three cases: no folder means create it; a folder with the file means compare it
            // against the remote copy; a folder without the file means delete and recreate it.
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(352315374u))) == false)
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(352315374u)));
            }
            else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1352405842u), fileName)))
            {
                // If the remote file is not newer, the local copy is reused: it is launched
                // interactively, or in isBusy mode the flow goes on to startButton11.
                if (IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(2767733863u), fileName), downloadUrl) == false)
                {
                    SetControlEnabled(ToggleButton16, true);

                    if (isBusy == true)
                    {
                        ClickButton(startButton11);
                    }
                    else
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(3669071901u)), fileName);
                    }

                    return;
                }

                // In isBusy or paused mode there is no prompt, and a newer remote file always
                // replaces the folder.
                if (isBusy == true || isPaused == true)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1903087621u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(2194246348u)));
                }
                else
                {
                    // Yes re-downloads, No launches the existing file, and Cancel (or closing the
                    // dialog) aborts with the button re-enabled.
                    DialogResult bc = ShowMessageBox(ConcatFourStrings(Module.bq<string>(4042403819u), GetNewLine(), GetNewLine(), Module.bp<string>(3428980871u)), Module.bq<string>(1911935178u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                    if (bc == DialogResult.No)
                    {
                        SetControlEnabled(ToggleButton16, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(3669071901u)), fileName);
                        return;
                    }
                    else if (bc != DialogResult.Yes)
                    {
                        SetControlEnabled(ToggleButton16, true);
                        return;
                    }

                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1903087621u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(352315374u)));
                }
            }
            else
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(352315374u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(139120708u)));
            }

            // A false result stops before any client is created: isBusy mode logs it and moves on,
            // while interactive use gets a detailed dialog.
            if (DownloadFile(downloadUrl) == false)
            {
                if (isBusy == true)
                {
                    SetControlEnabled(ToggleButton16, true);
                    logText = ConcatThreeStrings(logText, Module.bp<string>(1950675553u), GetNewLine());
                    ClickButton(startButton11);
                }
                else
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bn<string>(115948521u), GetNewLine(), GetNewLine(), Module.bq<string>(4053747157u)), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bo<string>(4001920564u));
                    SetControlEnabled(ToggleButton16, true);
                }

                return;
            }

            // The local variable holds the same instance as the shared field so the finally block
            // can dispose it.
            client = webClient = CreateWebClient();

            try
            {
                // Handlers are attached before the transfer starts so no progress or completion
                // event is missed.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted3));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(DownloadProgressChanged));

                // Started right before the transfer because DownloadProgressChanged divides by its
                // elapsed time.
                StartStopwatch(stopwatch);
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bq<string>(2537671655u)));
            }
            finally
            {
                if (client != null)
                {
                    DisposeObject(client);
                }
            }
        }
        catch (Exception exc)
        {
            // Mirrors the failure handling above: clear the client, log and advance in isBusy
            // mode, then show the error and re-enable the button.
            webClient = null;

            if (isBusy == true)
            {
                SetControlEnabled(ToggleButton16, true);
                logText = ConcatThreeStrings(logText, Module.bp<string>(1950675553u), GetNewLine());
                ClickButton(startButton11);
            }

            ShowMessageBox(GetExceptionMessage(exc), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(ToggleButton16, true);
        }
    }

    /// <summary>
    /// Called repeatedly during the transfer. Besides updating labels, it keeps totalBytes current
    /// for the later size check.
    /// </summary>
    private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is in KB/s: bytes / 1024 / elapsed seconds. For example, 2,097,152 bytes after 4 s
        // gives 2048 / 4 = 512. Because this is double arithmetic, zero elapsed time yields
        // Infinity or NaN rather than an exception.
        speedLabel2.Text = string.Format(Module.bn<string>(3960945674u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.br<string>(1136619260u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(963252592u);

        // Sizes are shown in MB by dividing twice by 1024, so 5,242,880 bytes shows as 5 before
        // formatting.
        bytesLabel2.Text = string.Format(Module.bo<string>(381578737u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(3564130736u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(3564130736u)));
        totalBytes = e.TotalBytesToReceive;
    }


    #endregion
}
