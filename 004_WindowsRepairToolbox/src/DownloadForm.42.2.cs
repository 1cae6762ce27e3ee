/*
 * Downloads a single file into a folder under the application's startup path with a WebClient,
 * shows its progress and decides what to do when the transfer ends. A start click goes to
 * ConfirmAndDownload on 64-bit systems and to StartDownload7 otherwise. ConfirmAndDownload checks
 * the local copy against the remote one, may ask the user, and then starts an asynchronous
 * download with progress and completion handlers attached. The progress handler stores totalBytes,
 * and OnDownloadCompleted40 compares the finished file against it to launch, retry or give up.
 * State shared across methods includes webClient, stopwatch, retryCount50 and totalBytes. isBusy
 * switches every branch between an unattended mode, which clicks buttons and appends to logText,
 * and an interactive mode, which shows message boxes.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.Reflection;
using System.ComponentModel;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler. Every outcome sends the unattended run onward through a button click or
    /// ends with the labels, progress bar and retry counter back at rest.
    /// </summary>
    private void OnDownloadCompleted40(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The client reference, stopwatch and progress bar are reset before any branch runs,
            // so a retry or the next file starts from zero elapsed time.
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            SetControlEnabled(cancelButton7, true);

            // Both cancellation branches delete the partial file and, in unattended mode, reset
            // the UI. They differ only in the message text and icon, which depend on whether an
            // internet connection is detected.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.br<string>(2935836958u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName));
                }
                if (isBusy)
                {
                    ResetUi();
                }
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.bp<string>(886434179u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName));
                }
                if (isBusy)
                {
                    ResetUi();
                }
            }

            // These labels are cleared after a cancellation as well as after a normal completion,
            // before any validation runs.
            SetControlText(bytesLabel, Module.bq<string>(4008373805u));
            SetControlText(speedLabel, Module.bp<string>(3926238014u));
            SetControlText(percentLabel, Module.bn<string>(2462748266u));

            if (isBusy)
            {
                SetControlText(statusGroup, Module.bn<string>(1694927791u));
            }
            else
            {
                SetControlText(statusGroup, Module.bo<string>(1333470407u));
            }

            // Only a transfer that was not cancelled is validated. A cancelled one has already
            // been handled above.
            if (!IsDownloadCancelled(e))
            {
                // The file counts as complete only if its length on disk equals the last
                // TotalBytesToReceive reported by the progress handler. For example, a reported
                // total of 5,242,880 needs a file of exactly 5,242,880 bytes. If the server sent
                // no length, the stored value is -1 and no file length can match it.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName))) == totalBytes)
                {
                    if (isBusy)
                    {
                        // In unattended mode the next step is triggered by clicking startButton5.
                        // In interactive mode the downloaded file is launched instead.
                        ClickButton(startButton5);
                    }
                    else
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(4209939432u)), fileName);
                    }
                }
                else if (retryCount50 < 2)
                {
                    retryCount50++;
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName));
                    }
                    SetControlText(statusGroup, Module.br<string>(1364196157u));
                    SetControlEnabled(cancelButton7, true);
                    // cancelButton7 is enabled only for this programmatic click and disabled again
                    // once the click returns.
                    ClickButton(cancelButton7);
                    SetControlEnabled(cancelButton7, false);
                }
                else
                {
                    // This is the give-up path. The bad file is removed, and then unattended mode
                    // logs the failure and moves on while interactive mode reports an error.
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName));
                    }

                    if (isBusy)
                    {
                        SetControlEnabled(cancelButton7, true);
                        SetControlText(statusGroup, Module.bq<string>(3883371071u));
                        logText = ConcatThreeStrings(logText, Module.bn<string>(3096961741u), GetNewLine());
                        ClickButton(startButton5);
                    }
                    else
                    {
                        ShowMessageBox(Module.bo<string>(1880214543u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }

                    // The retry counter goes back to zero here, so the next download gets its own
                    // two retries.
                    retryCount50 = 0;
                    SetProgressValue(progressBar, 0);
                    SetControlEnabled(cancelButton7, true);
                    SetControlText(bytesLabel, Module.bq<string>(4008373805u));
                    SetControlText(speedLabel, Module.bp<string>(3926238014u));
                    SetControlText(percentLabel, Module.bq<string>(1855218488u));

                    if (isBusy)
                    {
                        SetControlText(statusGroup, Module.br<string>(2352264587u));
                    }
                    else
                    {
                        SetControlText(statusGroup, Module.bq<string>(681522029u));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // In unattended mode an exception in this handler is logged and the run continues
            // through startButton5. In interactive mode it is shown to the user and the UI is
            // reset.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(cancelButton7, true);
                logText = ConcatThreeStrings(logText, Module.bq<string>(3024983157u), GetNewLine());
                ClickButton(startButton5);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount50 = 0;
                SetProgressValue(progressBar, 0);
                SetControlEnabled(cancelButton7, true);
                SetControlText(bytesLabel, Module.bo<string>(2494356615u));
                SetControlText(speedLabel, Module.br<string>(269765845u));
                SetControlText(percentLabel, Module.bq<string>(1855218488u));
                SetControlText(statusGroup, Module.bp<string>(1776605074u));
            }
        }
    }

    /// <summary>
    /// The path chosen depends on the operating system's bitness. Exceptions from either path are
    /// shown in a message box.
    /// </summary>
    private void OnStartClick9(object sender, EventArgs e)
    {
        try
        {
            if (Is64BitOperatingSystem())
            {
                ConfirmAndDownload();
            }
            else
            {
                StartDownload7();
            }
        }
        catch (Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void ConfirmAndDownload()
    {
        try
        {
            // Only one transfer may run at a time. When a client already exists, the method warns
            // and stops without touching it.
            if (HasWebClient())
            {
                ShowMessageBox(Module.bp<string>(1579900957u), Module.bn<string>(2119579768u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            afb();

            // needsCleanup is consumed once in unattended mode: the UI is reset, the flag is
            // cleared and nothing is downloaded. If ResetUi throws, the error is shown and the
            // method goes on to download.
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

            LoadServerSetting(Module.bn<string>(1868532936u));

            // In unattended mode a matching installDirectory2 value skips this download by
            // clicking cancelButton3.
            if (isBusy && StringEquals(installDirectory2, Module.br<string>(1006203439u)))
            {
                ClickButton(cancelButton3);
                return;
            }

            // Interactive runs ask for confirmation unless the status text already equals a
            // specific value. Any answer other than OK stops here.
            if (!isBusy && StringNotEquals(GetControlText(statusGroup), Module.bp<string>(2449340265u)))
            {
                if (ShowMessageBox(ConcatFourStrings(
                        Module.bp<string>(2847047083u),
                        GetNewLine(), GetNewLine(),
                        Module.bq<string>(1987180738u)),
                        Module.bo<string>(3891895517u),
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Exclamation,
                        MessageBoxDefaultButton.Button1) != DialogResult.OK)
                {
                    return;
                }
            }

            // Start stays disabled from here on. Each early exit below re-enables it, and only a
            // successfully started transfer leaves it disabled.
            SetControlEnabled(startButton5, false);
            LoadConfigFields(Module.bn<string>(2847935805u));

            if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName)))
            {
                // If the remote file is not newer, the existing local copy is reused and nothing
                // is downloaded.
                if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName), downloadUrl))
                {
                    SetControlEnabled(startButton5, true);
                    if (isBusy)
                    {
                        ClickButton(cancelButton3);
                    }
                    else
                    {
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3966924407u)), fileName);
                    }
                    return;
                }

                // In unattended or paused runs an outdated copy is deleted without asking.
                if (isBusy || isPaused)
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName));
                }
                else
                {
                    DialogResult actionResult = ShowMessageBox(ConcatFourStrings(
                        Module.bo<string>(3275739841u),
                        GetNewLine(), GetNewLine(),
                        Module.br<string>(850235746u)),
                        Module.br<string>(883989802u),
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1);

                    // No keeps and launches the old copy. Cancel, or closing the dialog, stops the
                    // method. Only Yes deletes the old copy and downloads again.
                    if (actionResult == DialogResult.No)
                    {
                        SetControlEnabled(startButton5, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(3012682677u)), fileName);
                        return;
                    }

                    if (actionResult != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton5, true);
                        return;
                    }

                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName));
                }
            }

            // A false result from DownloadFile aborts before any client or directory is created.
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
                    ShowMessageBoxFull(ConcatFourStrings(Module.bo<string>(2618590699u),
                        GetNewLine(), GetNewLine(),
                        Module.bn<string>(3502274285u)),
                        Module.bq<string>(541696199u),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1, 0,
                        Module.br<string>(1125867219u));
                    SetControlEnabled(startButton5, true);
                }
                return;
            }

            // The target directory is created if needed, so the download has somewhere to write.
            if (!DirectoryExists(installDirectory))
            {
                CreateDirectory(installDirectory);
            }

            // The client is kept in a local as well as the field so the catch below can dispose
            // it. The rethrow then reaches the outer catch, which clears the field.
            WebClient client;
            webClient = client = CreateWebClient();
            try
            {
                // Both handlers are attached before the transfer starts so no event is missed. The
                // stopwatch starts right before the download, so measured speed covers only the
                // transfer.
                AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted41);
                AddDownloadProgressHandler(webClient, OnDownloadProgressChanged36);

                StartStopwatch(stopwatch);
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2528148532u), fileName));
            }
            catch
            {
                if (client != null) DisposeObject(client);
                throw;
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton5, true);
                logText = ConcatThreeStrings(logText, Module.bn<string>(2182959138u), GetNewLine());
                ClickButton(cancelButton3);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetControlEnabled(startButton5, true);
            }
        }
    }

    /// <summary>
    /// Speed is kilobytes received divided by elapsed seconds. For example, 2,097,152 bytes after 4
    /// s gives 2048 / 4 = 512. In the first instant, zero elapsed seconds makes the double division
    /// give infinity instead of throwing.
    /// </summary>
    private void OnDownloadProgressChanged36(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(
            Module.bo<string>(3516039784u),
            (GetBytesReceived(e) / 1024.0d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bq<string>(3859283540u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bo<string>(4159853616u);
        // Sizes are shown in megabytes by dividing by 1024 twice, so 5,242,880 bytes shows as 5.
        bytesLabel.Text = string.Format(
            Module.bq<string>(1410975419u),
            (e.BytesReceived / 1024.0d / 1024.0d).ToString(Module.bn<string>(2088198914u)),
            (e.TotalBytesToReceive / 1024.0d / 1024.0d).ToString(Module.bq<string>(3564130736u)));
        // The total is refreshed on every event, and the completion handler uses the last stored
        // value to check the file's length.
        totalBytes = e.TotalBytesToReceive;
    }
}
