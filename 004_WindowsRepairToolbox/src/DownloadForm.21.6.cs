/*
 * Runs two file downloads for the form. StartDownload4 prepares a folder under the startup path,
 * choosing it by whether the system is 64-bit, then downloads sourceUrl2 into it, while
 * OnDownloadProgressChanged20 and OnDownloadCompleted25 report progress and decide what happens
 * when it ends. OnDownloadFinished is a separate completion handler for a download of fileName3
 * into targetFolder that ends by offering to launch an installer. Both completion handlers accept
 * a download only when the file on disk is exactly totalBytes long, and retry through a button
 * click up to two times before giving up. When isBusy2 is set, failures are appended to logText
 * and Button89 is clicked instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for the fileName3 download. It first returns the form to an idle state:
    /// no client, stopwatch reset, bar at zero and Button71 enabled. On cancellation it shows one
    /// of two messages, chosen by connectivity, and removes the partial file before checking the
    /// result.
    /// </summary>
    private void OnDownloadFinished(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(Button71, true);
            // Cancellation is split by IsInternetAvailable so the user sees a different message
            // when the network cannot be reached; both cases then delete the partial file if it
            // exists.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bx<string>(982121366U));
                if (FileExists(JoinThreeStrings(fileName3, Module.bz<string>(2477226091U), targetFolder)))
                {
                    DeleteFile(JoinThreeStrings(fileName3, Module.bv<string>(1251085671U), targetFolder));
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bv<string>(236968127U));
                if (FileExists(JoinThreeStrings(fileName3, Module.bv<string>(1251085671U), targetFolder)))
                {
                    DeleteFile(JoinThreeStrings(fileName3, Module.bz<string>(2477226091U), targetFolder));
                }
            }
            // The labels go back to their idle text on every path that gets this far, including
            // the cancelled one that returns just below.
            SetControlText(bytesLabel2, Module.bw<string>(3906266664U));
            SetControlText(speedLabel2, Module.bx<string>(3407628578U));
            SetControlText(percentLabel2, Module.bu<string>(3292230584U));
            SetControlText(messageLabel, "");
            // Only a download that was not cancelled reaches the size check below.
            if (IsCancelled(e))
            {
                return;
            }
            // The download counts as complete only when the file length equals totalBytes, the
            // field OnDownloadProgressChanged20 sets from the reported total; a 5,000,000-byte
            // file against a total of 5,000,000 passes, and any other length goes to the retry
            // branch.
            if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(fileName3, Module.bw<string>(3772087274U), targetFolder))) == totalBytes)
            {
                // isBusy is set before the prompt, whether or not the user then chooses to launch.
                isBusy = true;
                SetControlEnabled(Button71, true);
                if (ShowMessageWithOptions(Module.bx<string>(1073097904U), Module.bv<string>(1346772967U), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                {
                    LaunchInstaller(fileName3, targetFolder);
                }
            }
            else if (attemptCount2 < 2)
            {
                // attemptCount2 goes from 0 to 1 to 2 across failed attempts, so a download gets
                // two automatic retries; the third mismatch reaches the else branch, which resets
                // the count to 0 for the next manual start.
                attemptCount2++;
                if (FileExists(JoinThreeStrings(fileName3, Module.bw<string>(3772087274U), targetFolder)))
                {
                    DeleteFile(JoinThreeStrings(fileName3, Module.bz<string>(2477226091U), targetFolder));
                }
                SetControlText(messageLabel, Module.bz<string>(1592923959U));
                SetControlEnabled(Button71, true);
                // Clicking Button71 starts the download again through whatever handler the button
                // runs, so this handler can be reached again for the retried attempt.
                ClickButton(Button71);
            }
            else
            {
                // Retries are used up: the failure is reported, the counter goes back to 0 and the
                // display returns to its idle text.
                ShowMessageWithOptions(Module.bw<string>(1430194018U), Module.bz<string>(2778416964U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                attemptCount2 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlEnabled(Button71, true);
                SetControlText(bytesLabel2, Module.bv<string>(2727453637U));
                SetControlText(speedLabel2, Module.bw<string>(984818023U));
                SetControlText(percentLabel2, Module.bz<string>(2327165145U));
                SetControlText(messageLabel, "");
            }
        }
        catch (Exception ex)
        {
            // Any exception is shown to the user and Button71 is re-enabled so another attempt
            // stays possible.
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(Button71, true);
        }
    }

    /// <summary>
    /// Click handler that starts the sourceUrl2 download. It refuses to run while IsDownloading
    /// reports a download and disables cancelButton. Every early return and the catch block
    /// re-enable cancelButton; a successful start leaves it disabled for the completion handler to
    /// re-enable.
    /// </summary>
    private void StartDownload4(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bw<string>(62828679U), Module.bu<string>(443548085U), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(cancelButton, false);
            // The 32-bit and 64-bit branches run the same steps with different LoadConfig
            // arguments and folder paths, so an edit to one branch needs the matching edit in the
            // other.
            if (!Is64BitSystem())
            {
                LoadConfig(Module.bw<string>(4012520745U));
                // Three cases follow. If the folder and file are present, the file is compared
                // with the remote copy. If only the folder is present, it is wiped and recreated.
                // If there is no folder, it is created.
                if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bw<string>(3352266091U))))
                {
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2399601744U), targetFolder)))
                    {
                        // When CheckRemoteFile returns false, the local copy is kept and nothing
                        // is downloaded. In isBusy2 mode the flow moves on through Button89;
                        // otherwise the installer is launched from the folder.
                        if (!CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3276429685U), targetFolder), sourceUrl2))
                        {
                            SetControlEnabled(cancelButton, true);
                            if (isBusy2)
                            {
                                ClickButton(Button89);
                            }
                            else
                            {
                                LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(2899528936U)), targetFolder);
                            }
                            return;
                        }
                        // When CheckRemoteFile returns true, isBusy2 mode replaces the folder
                        // without asking, while interactive mode asks first.
                        if (isBusy2)
                        {
                            DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(2899528936U)), true);
                            EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(2899528936U)));
                        }
                        else
                        {
                            DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bw<string>(196772682U), GetNewLine(), GetNewLine(), Module.bu<string>(4250326375U)), Module.bv<string>(3119600460U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            // No keeps the current copy and launches it. Yes falls through to
                            // wiping the folder and downloading. Cancel, or any other answer, only
                            // re-enables cancelButton and stops.
                            if (answer == DialogResult.No)
                            {
                                SetControlEnabled(cancelButton, true);
                                LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(226705144U)), targetFolder);
                                return;
                            }
                            if (answer != DialogResult.Yes)
                            {
                                SetControlEnabled(cancelButton, true);
                                return;
                            }
                            DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(3352266091U)), true);
                            EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(3478473246U)));
                        }
                    }
                    else
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(3478473246U)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(2435438803U)));
                    }
                }
                else
                {
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(3478473246U)));
                }
            }
            else
            {
                // 64-bit branch with its own config argument and paths; the decisions are the same
                // as in the branch above.
                LoadConfig(Module.bv<string>(3962433409U));
                if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(2435438803U))))
                {
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(2851964573U), targetFolder)))
                    {
                        if (!CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3276429685U), targetFolder), sourceUrl2))
                        {
                            SetControlEnabled(cancelButton, true);
                            if (isBusy2)
                            {
                                ClickButton(Button89);
                            }
                            else
                            {
                                LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(3352266091U)), targetFolder);
                            }
                            return;
                        }
                        if (isBusy2)
                        {
                            DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(2435438803U)), true);
                            EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(3352266091U)));
                        }
                        else
                        {
                            DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bz<string>(2024905291U), GetNewLine(), GetNewLine(), Module.bx<string>(612102474U)), Module.bu<string>(3833811487U), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (answer == DialogResult.No)
                            {
                                SetControlEnabled(cancelButton, true);
                                LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(2899528936U)), targetFolder);
                                return;
                            }
                            if (answer != DialogResult.Yes)
                            {
                                SetControlEnabled(cancelButton, true);
                                return;
                            }
                            DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(226705144U)), true);
                            EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(2899528936U)));
                        }
                    }
                    else
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(3478473246U)), true);
                        EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(2435438803U)));
                    }
                }
                else
                {
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(2899528936U)));
                }
            }
            // TryFetchContent is checked against sourceUrl2 before any client is made. On failure
            // nothing is downloaded, and the folder prepared above stays as it is, possibly
            // emptied.
            if (!TryFetchContent(sourceUrl2))
            {
                if (isBusy2)
                {
                    SetControlEnabled(cancelButton, true);
                    // In isBusy2 mode the failure is only appended to logText, followed by a
                    // newline, and Button89 is clicked to continue.
                    logText = JoinThreeStrings(logText, Module.bw<string>(3374038084U), GetNewLine());
                    ClickButton(Button89);
                }
                else
                {
                    ShowMessageFull(JoinFourStrings(Module.bu<string>(26305814U), GetNewLine(), GetNewLine(), Module.bz<string>(3342228907U)), Module.bu<string>(1772816903U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bx<string>(1971386822U));
                    SetControlEnabled(cancelButton, true);
                }
                return;
            }
            WebClient client;
            // The client is kept in webClient; both completion handlers and the catch blocks set
            // it back to null.
            webClient = client = CreateWebClient();
            try
            {
                // The handlers are attached before the download starts so no event is missed. The
                // stopwatch starts just before the call so the speed shown by
                // OnDownloadProgressChanged20 is measured from here.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted25));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged20));
                StartStopwatch(stopwatch);
                // The target path is built from the startup path and fileName2. The outcome is
                // handled by the two handlers attached above.
                StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bv<string>(3276429685U), fileName2));
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (Exception ex)
        {
            // On any exception webClient is cleared. The failure is logged in isBusy2 mode or
            // shown otherwise, and cancelButton ends enabled in both cases.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(cancelButton, true);
                logText = JoinThreeStrings(logText, Module.bw<string>(3374038084U), GetNewLine());
                ClickButton(Button89);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(cancelButton, true);
        }
    }

    /// <summary>
    /// Runs on each progress event. Speed is bytes received divided by 1024 and by elapsed seconds,
    /// so 2,097,152 bytes after 4 seconds shows 512. Sizes are divided by 1024 twice, so 5,242,880
    /// bytes shows 5. The arithmetic is in double, so zero elapsed seconds yields infinity rather
    /// than throwing.
    /// </summary>
    private void OnDownloadProgressChanged20(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bz<string>(3494427815U), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bx<string>(76570339U)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bz<string>(3892086439U);
        bytesLabel2.Text = string.Format(Module.bz<string>(1994887336U), (e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(613955961U)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bz<string>(2016324614U)));
        // totalBytes keeps the latest reported total, and the completion handlers compare the file
        // length on disk against it.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the sourceUrl2 download. After a cancellation it shows a message
    /// chosen by connectivity, deletes the partial file and resets the display. Otherwise it checks
    /// the size and then starts extraction on a BackgroundWorker, retries, or reports failure.
    /// </summary>
    private void OnDownloadCompleted25(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bv<string>(4151641344U));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1485737569U), fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1485737569U), fileName2));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bu<string>(2042685920U));
                SetControlText(speedLabel2, Module.bv<string>(2976502188U));
                SetControlText(percentLabel2, Module.bu<string>(3292230584U));
                SetControlText(messageLabel, "");
                if (isBusy2)
                {
                    ResetDisplay();
                }
                SetControlEnabled(cancelButton, true);
            }
            else if (IsCancelled(e))
            {
                // A cancelled download with the internet reachable gets its own message but the
                // same cleanup as the offline case.
                if (IsInternetAvailable())
                {
                    ShowMessage(Module.bw<string>(346335362U));
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2399601744U), fileName2)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(2399601744U), fileName2));
                    }
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bu<string>(2042685920U));
                    SetControlText(speedLabel2, Module.bz<string>(977685612U));
                    SetControlText(percentLabel2, Module.bx<string>(4014005381U));
                    SetControlText(messageLabel, "");
                    if (isBusy2)
                    {
                        ResetDisplay();
                    }
                    SetControlEnabled(cancelButton, true);
                }
            }
            // Every path through this loop body returns, so it runs at most once and only for a
            // download that was not cancelled.
            while (!IsCancelled(e))
            {
                // A length equal to totalBytes means the file arrived whole; anything else counts
                // as a failed attempt.
                if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bv<string>(3276429685U), fileName2))) == totalBytes)
                {
                    if (!isBusy2)
                    {
                        // The status text is set only in interactive mode.
                        SetControlText(statusLabel, Module.bz<string>(913373778U));
                    }
                    // Extraction runs on a BackgroundWorker so the form stays responsive.
                    // ExtractSelectedEntries does the work and OnExtractCompleted7 takes over when
                    // it ends, so cancelButton stays disabled on this path.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractSelectedEntries));
                    AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnExtractCompleted7));
                    StartWorkerAsync(worker);
                    return;
                }
                // counter31 allows two automatic retries, as attemptCount2 does in
                // OnDownloadFinished: 0 becomes 1, then 2, and the third failure falls through to
                // the error path below, which sets it back to 0.
                if (counter31 < 2)
                {
                    counter31++;
                    // The download folder is deleted before the retry, so the next attempt starts
                    // without the incomplete file.
                    if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bz<string>(2899528936U))))
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(3478473246U)), true);
                    }
                    SetControlText(messageLabel, Module.bx<string>(1941189017U));
                    SetControlEnabled(cancelButton, true);
                    // Clicking cancelButton starts the next attempt; the button is enabled only
                    // for the moment of the click and disabled again right after.
                    ClickButton(cancelButton);
                    SetControlEnabled(cancelButton, false);
                    return;
                }
                // Retries are used up. In isBusy2 mode the failure goes to logText and Button89
                // continues the sequence; otherwise an error dialog is shown.
                if (isBusy2)
                {
                    SetControlEnabled(cancelButton, true);
                    SetControlText(messageLabel, "");
                    logText = JoinThreeStrings(logText, Module.bv<string>(4093678937U), GetNewLine());
                    ClickButton(Button89);
                }
                else
                {
                    ShowMessageWithOptions(Module.bw<string>(1430194018U), Module.bz<string>(2778416964U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                // The counter is reset so a later manual start gets two retries again, then the
                // progress display returns to its idle text.
                counter31 = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bz<string>(2412914257U));
                SetControlText(bytesLabel2, Module.bu<string>(2042685920U));
                SetControlText(speedLabel2, Module.bv<string>(2976502188U));
                SetControlText(percentLabel2, Module.bu<string>(3292230584U));
                SetControlText(messageLabel, "");
                SetControlEnabled(cancelButton, false);
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bu<string>(2042685920U));
                SetControlText(speedLabel2, Module.bz<string>(977685612U));
                SetControlText(percentLabel2, Module.bx<string>(4014005381U));
                SetControlText(messageLabel, "");
                if (isBusy2)
                {
                    ResetDisplay();
                }
                // cancelButton ends enabled so another start is possible.
                SetControlEnabled(cancelButton, true);
                return;
            }
        }
        catch (Exception ex)
        {
            // Same failure handling as the catch in StartDownload4, with its own logText entry:
            // webClient is cleared, the error is logged or shown, and cancelButton is re-enabled.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(cancelButton, true);
                logText = JoinThreeStrings(logText, Module.bu<string>(303497484U), GetNewLine());
                ClickButton(Button89);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(cancelButton, true);
        }
    }
}
