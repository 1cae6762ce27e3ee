/*
 * Runs a start request on a download form. It refuses to start while a download is already
 * running, and it prepares a folder under the startup path using settings chosen by the system's
 * bitness. It checks the remote source, then downloads one file asynchronously through the shared
 * webClient field. Progress events update the labels and store totalBytes. The completion handler
 * compares the saved file's length with totalBytes, retries a limited number of times and, on a
 * match, hands the work to a BackgroundWorker. The isBusy2 flag switches between message boxes and
 * an unattended path that writes to logText and clicks Button101.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Goes through three stages in order: folder preparation, a reachability check of sourceUrl2,
    /// then the download itself. Any stage can return early. Only the third stage leaves
    /// cancelButton4 disabled, because the completion handler re-enables it later.
    /// </summary>
    private void HandleStartClick3(object sender, EventArgs e)
    {
        try
        {
            // The guard comes before cancelButton4 is disabled, so refusing a second start leaves
            // the button's state unchanged.
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bu<string>(501692383u), Module.bw<string>(371184013u),
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(cancelButton4, false);

            // The two bitness branches have the same decision shape and differ only in config keys
            // and folder strings. If the folder is missing, or exists without the expected file,
            // it is rebuilt and the download goes ahead. If CheckRemoteFile is true, the folder is
            // rebuilt after an unattended run or a Yes answer. In every other case the existing
            // copy is launched, or Button101 is clicked when unattended.
            if (Is64BitSystem())
            {
                LoadConfig(Module.bv<string>(1486980165u));

                if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bv<string>(2483174369u))))
                {
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(2483174369u)));
                }
                else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(1516477706u), targetFolder)))
                {
                    // The recursive delete removes a partial folder before it is recreated empty,
                    // so no earlier contents remain in the folder before it is recreated.
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(2483174369u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(2483174369u)));
                }
                else if (CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1501091703u), targetFolder), sourceUrl2))
                {
                    // When unattended there is no prompt, and the folder is always rebuilt so the
                    // newer remote copy gets downloaded.
                    if (isBusy2)
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1444803588u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1444803588u)));
                    }
                    else
                    {
                        var result = ShowMessageWithOptions(
                            JoinFourStrings(Module.bw<string>(196772682u), GetNewLine(), GetNewLine(), Module.bx<string>(612102474u)),
                            Module.bv<string>(3119600460u), MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                        // No keeps the existing copy: the button is re-enabled and the installer
                        // runs from the folder without downloading.
                        if (result == DialogResult.No)
                        {
                            SetControlEnabled(cancelButton4, true);
                            LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(1980932925u)), targetFolder);
                            return;
                        }

                        // Cancel, or closing the dialog, gives a result that is neither Yes nor
                        // No, so the method stops without touching the folder.
                        if (result != DialogResult.Yes)
                        {
                            SetControlEnabled(cancelButton4, true);
                            return;
                        }

                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1444803588u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1259094732u)));
                    }
                }
                else
                {
                    // This branch returns on every path, so the download stages below are never
                    // reached here.
                    SetControlEnabled(cancelButton4, true);
                    if (isBusy2)
                    {
                        ClickButton(Button101);
                        return;
                    }

                    LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(1444803588u)), targetFolder);
                    return;
                }
            }
            else
            {
                LoadConfig(Module.bw<string>(3000131384u));

                if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(1444803588u))))
                {
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1259094732u)));
                }
                else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3291461951u), targetFolder)))
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(1259094732u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(1980932925u)));
                }
                else if (CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1501091703u), targetFolder), sourceUrl2))
                {
                    if (isBusy2)
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(1980932925u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1444803588u)));
                    }
                    else
                    {
                        var result = ShowMessageWithOptions(
                            JoinFourStrings(Module.bx<string>(2471496623u), GetNewLine(), GetNewLine(), Module.bz<string>(1928437540u)),
                            Module.bw<string>(2190078663u), MessageBoxButtons.YesNoCancel,
                            MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                        if (result == DialogResult.No)
                        {
                            SetControlEnabled(cancelButton4, true);
                            LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(2483174369u)), targetFolder);
                            return;
                        }

                        if (result != DialogResult.Yes)
                        {
                            SetControlEnabled(cancelButton4, true);
                            return;
                        }

                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2117534441u)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1444803588u)));
                    }
                }
                else
                {
                    SetControlEnabled(cancelButton4, true);
                    if (isBusy2)
                    {
                        ClickButton(Button101);
                        return;
                    }

                    LaunchInstaller(CombinePaths(GetStartupPath(), Module.bu<string>(1444803588u)), targetFolder);
                    return;
                }
            }

            // Tests reachability with TryFetchContent before any download starts, so an
            // unreachable source never creates a client.
            if (Is64BitSystem())
            {
                LoadConfig(Module.bx<string>(3350419917u));
                if (!TryFetchContent(sourceUrl2))
                {
                    // When interactive, the user gets an error box. When unattended, the failure
                    // is appended to logText and the run moves on through Button101.
                    if (!isBusy2)
                    {
                        ShowMessageFull(
                            JoinFourStrings(Module.bw<string>(906724638u), GetNewLine(), GetNewLine(), Module.bu<string>(3869648546u)),
                            Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand,
                            MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bw<string>(601916736u));
                        SetControlEnabled(cancelButton4, true);
                        return;
                    }

                    SetControlEnabled(cancelButton4, true);
                    logText = JoinThreeStrings(logText, Module.bu<string>(2277833364u), GetNewLine());
                    ClickButton(Button101);
                    return;
                }
            }
            else
            {
                LoadConfig(Module.bv<string>(1797170645u));
                if (!TryFetchContent(sourceUrl2))
                {
                    if (!isBusy2)
                    {
                        ShowMessageFull(
                            JoinFourStrings(Module.bv<string>(3798232275u), GetNewLine(), GetNewLine(), Module.bw<string>(1280631338u)),
                            Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand,
                            MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bw<string>(601916736u));
                        SetControlEnabled(cancelButton4, true);
                        return;
                    }

                    SetControlEnabled(cancelButton4, true);
                    logText = JoinThreeStrings(logText, Module.bu<string>(2277833364u), GetNewLine());
                    ClickButton(Button101);
                    return;
                }
            }

            // Loads the bitness-specific config again right before the download, after the
            // reachability check loaded its own.
            if (Is64BitSystem())
            {
                LoadConfig(Module.bx<string>(3350419917u));
            }
            else
            {
                LoadConfig(Module.bz<string>(1938058369u));
            }

            // The new client is stored in the shared field, which the completion handler clears
            // once the download finishes.
            webClient = CreateWebClient();

            using (webClient)
            {
                // Both handlers are attached before the download starts so that no early progress
                // or completion event is missed.
                AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted18);
                AddDownloadProgressHandler(webClient, OnDownloadProgressChanged16);
                // The stopwatch starts here, so the speed shown in the progress handler is
                // measured from this point.
                StartStopwatch(stopwatch);
                StartDownloadFile(webClient, CreateUri(sourceUrl2),
                    JoinThreeStrings(GetStartupPath(), Module.bz<string>(1916621091u), fileName2));
            }
        }
        catch (Exception ex)
        {
            // Clears the shared client so a failed start doesn't leave a stale reference.
            webClient = null;

            // An unattended run logs the failure and moves on through Button101. The exception
            // message box below still appears in both modes.
            if (isBusy2)
            {
                SetControlEnabled(cancelButton4, true);
                logText = JoinThreeStrings(logText, Module.bv<string>(2793364849u), GetNewLine());
                ClickButton(Button101);
            }

            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(cancelButton4, true);
        }
    }

    /// <summary>
    /// Each event converts received bytes into kilobytes per second over the stopwatch's elapsed
    /// time. For example, 2,048,000 bytes after 4 seconds gives 2000 KB over 4 s, which is 500.
    /// </summary>
    private void OnDownloadProgressChanged16(object sender, DownloadProgressChangedEventArgs e)
    {
        // The division is done in double, so an elapsed time of zero yields infinity rather than
        // an exception.
        speedLabel2.Text = string.Format(Module.bv<string>(791726323u),
            (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bz<string>(80526879u)));
        progressBar2.Value = e.ProgressPercentage;

        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bz<string>(3892086439u);

        // Sizes are shown in megabytes by dividing twice by 1024. For example, 5,242,880 bytes
        // shows as 5.
        bytesLabel2.Text = string.Format(Module.bv<string>(1849062456u),
            (e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(613955961u)),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bw<string>(676462689u)));

        // The last reported total is kept so the completion handler can check the saved file's
        // length against it.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Runs when the asynchronous download ends, whether it was cancelled, completed short or
    /// completed in full. It chooses a cleanup, a retry, or extraction.
    /// </summary>
    private void OnDownloadCompleted18(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset so the next attempt measures its speed from zero.
            ResetStopwatch(stopwatch);
            webClient = null;

            // A cancelled download shows one of two messages, chosen by whether the internet is
            // reachable. In both cases it deletes the partial file and resets the progress
            // display.
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessage(Module.bx<string>(982121366u));

                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3291461951u), fileName2)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1916621091u), fileName2));
                    }

                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bx<string>(2184809037u));
                    SetControlText(speedLabel2, Module.bv<string>(2976502188u));
                    SetControlText(percentLabel2, Module.bz<string>(2327165145u));
                    SetControlText(messageLabel, "");
                }
                else
                {
                    ShowMessage(Module.bu<string>(175133834u));

                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(1516477706u), fileName2)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3291461951u), fileName2));
                    }

                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
                    SetControlText(speedLabel2, Module.bw<string>(984818023u));
                    SetControlText(percentLabel2, Module.bv<string>(735065229u));
                    SetControlText(messageLabel, "");
                }

                // An unattended run also resets the wider display through ResetDisplay.
                if (isBusy2)
                {
                    ResetDisplay();
                }

                SetControlEnabled(cancelButton4, true);
                return;
            }

            // A length that differs from totalBytes counts as an incomplete download.
            if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bu<string>(1516477706u), fileName2))) != totalBytes)
            {
                // counter21 allows two retries. A first mismatch at 0 becomes 1 and retries, a
                // second becomes 2 and retries, and a third at 2 gives up.
                if (counter21 >= 2)
                {
                    if (!isBusy2)
                    {
                        ShowMessageWithOptions(Module.bu<string>(2804041578u), Module.bv<string>(3632729828u),
                            MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        SetControlEnabled(cancelButton4, true);
                        SetControlText(messageLabel, "");
                        logText = JoinThreeStrings(logText, Module.bu<string>(2277833364u), GetNewLine());
                        ClickButton(Button101);
                    }

                    // The counter is reset after giving up so a later start gets its retries
                    // again.
                    counter21 = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bv<string>(2727453637u));
                    SetControlText(speedLabel2, Module.bu<string>(4017749183u));
                    SetControlText(percentLabel2, Module.bu<string>(3292230584u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(cancelButton4, true);
                    return;
                }

                // Deletes the download folder before retrying, so the next attempt starts from an
                // empty state.
                counter21++;
                if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bx<string>(2117534441u))))
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(2117534441u)), true);
                }

                SetControlText(messageLabel, Module.bx<string>(2683647504u));
                // The button is enabled just long enough for the programmatic click to run,
                // because a disabled button ignores PerformClick-style clicks. It is then disabled
                // again while the retry runs.
                SetControlEnabled(cancelButton4, true);
                ClickButton(cancelButton4);
                SetControlEnabled(cancelButton4, false);
                return;
            }

            // Only an interactive run updates statusLabel.
            if (!isBusy2)
            {
                SetControlText(statusLabel, Module.bw<string>(3731855333u));
            }

            // Extraction runs on a BackgroundWorker so the form's thread stays responsive.
            // OnExtractWorkCompleted takes over once ExtractArchive4 finishes.
            BackgroundWorker worker = CreateBackgroundWorker();
            AddDoWorkHandler(worker, ExtractArchive4);
            AddWorkerCompletedHandler(worker, OnExtractWorkCompleted);
            StartWorkerAsync(worker);
        }
        catch (Exception ex)
        {
            // Mirrors the start handler's catch: the client is dropped, an unattended run logs and
            // moves on, and the error is shown with the button re-enabled.
            webClient = null;

            if (isBusy2)
            {
                SetControlEnabled(cancelButton4, true);
                logText = JoinThreeStrings(logText, Module.bw<string>(717165404u), GetNewLine());
                ClickButton(Button101);
            }

            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(cancelButton4, true);
        }
    }
}
