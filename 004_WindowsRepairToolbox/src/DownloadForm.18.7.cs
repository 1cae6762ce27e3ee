/*
 * Runs two download flows on this form and reacts to how each one ends. OnStartDownloadClick2
 * starts a WebClient download into a file under the startup path. OnDownloadProgressChanged11
 * updates the speed, percent and size labels and stores the expected size in totalBytes, and
 * HandleDownloadResult compares the saved file with that size. HandleDownloadFinished is the
 * matching end-of-download handler for a flow driven by FooterOneButton. Both completion handlers
 * share the same rule: a complete file goes to a BackgroundWorker, a short file is retried up to
 * twice, and later failures are reported. When isBusy is set, failures are added to logText and
 * the next button is clicked, so an unattended run keeps going.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Handles the end of the FooterOneButton download. A complete file goes to
    /// PrepareAndExtractWork on a worker thread, a short file is retried through SampleCount, and
    /// otherwise the form is reset. Each path leaves FooterOneButton enabled, except a retry.
    /// </summary>
    private void HandleDownloadFinished(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset and webClient cleared before anything else, so every later
            // branch, including the catch, starts from an idle state.
            ResetStopwatch(stopwatch);
            webClient = null;
            // A cancelled download deletes the partial file and returns before the size check, so
            // it never starts extraction or uses up a retry.
            if (IsCancelled(e))
            {
                // The two branches show different messages depending on IsInternetAvailable. Both
                // then delete the partial file, clear the progress labels, call
                // ResetRecordingState when busy and re-enable FooterOneButton.
                if (!IsInternetAvailable())
                {
                    ShowMessage(Module.bt<string>(1669582159u));
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3172585173u), fileName)))
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(3971254654u), fileName));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                    SetControlText(speedLabel2, Module.bw<string>(933747176u));
                    SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                    SetControlText(messageLabel, "");
                    if (isBusy)
                        ResetRecordingState();
                    SetControlEnabled(FooterOneButton, true);
                }
                else if (IsInternetAvailable())
                {
                    ShowMessage(Module.bv<string>(982771238u));
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1453667562u), fileName)))
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3172585173u), fileName));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                    SetControlText(speedLabel2, Module.bt<string>(2046252179u));
                    SetControlText(percentLabel2, Module.bt<string>(1241430882u));
                    SetControlText(messageLabel, "");
                    if (isBusy)
                        ResetRecordingState();
                    SetControlEnabled(FooterOneButton, true);
                }
                return;
            }

            // The download counts as complete only when the file on disk is exactly totalBytes
            // long, the last TotalBytesToReceive value stored by the progress handler.
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(1453667562u), fileName))) == totalBytes)
            {
                SetControlText(statusLabel, Module.bv<string>(1560149533u));
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(PrepareAndExtractWork));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(PrepareAndExtractCompleted));
                RunWorkerAsync(worker);
                return;
            }

            // SampleCount counts retries. Starting at 0, a first short file sets it to 1 and
            // retries, and a second sets it to 2 and retries. A third short file fails the check
            // and falls through to the failure path, which resets it to 0, so there are three
            // attempts in all.
            if (SampleCount < 2)
            {
                SampleCount++;
                // The folder is removed with its contents before the retry, so the new attempt
                // does not find the earlier partial result.
                if (DirectoryExists(ConcatText(GetStartupPath(), Module.bs<string>(2154032531u))))
                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bs<string>(2154032531u)), true);
                SetControlText(messageLabel, Module.bt<string>(3790680780u));
                SetControlEnabled(FooterOneButton, true);
                // The button is enabled just long enough for ClickButton to start the new attempt,
                // then disabled, so the user can't start another one while the retry runs.
                ClickButton(FooterOneButton);
                SetControlEnabled(FooterOneButton, false);
                return;
            }

            // With no batch running, the user sees an error box. In a batch, the error is appended
            // to logText and LinkNewButton is clicked, so the run moves on without waiting for
            // input.
            if (!isBusy)
            {
                ShowMessageWithDefaultButton(Module.bt<string>(3204460088u), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(FooterOneButton, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(805844885u), GetNewLine());
                ClickButton(LinkNewButton);
            }
            // SampleCount goes back to 0 here, so the next download again gets two retries.
            SampleCount = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bu<string>(542910478u));
            SetControlText(speedLabel2, Module.bv<string>(4096091595u));
            SetControlText(percentLabel2, Module.bs<string>(4265007045u));
            SetControlText(messageLabel, "");
            SetControlEnabled(FooterOneButton, true);
        }
        catch (Exception ex)
        {
            // A failure anywhere in the handler still clears webClient and re-enables
            // FooterOneButton, so the form is not left locked.
            webClient = null;
            if (!isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(FooterOneButton, true);
                logText = ConcatThreeStrings(logText, Module.bw<string>(2114218750u), GetNewLine());
                ClickButton(LinkNewButton);
            }
            SetControlEnabled(FooterOneButton, true);
        }
    }

    /// <summary>
    /// Starts a download after checking that no client is active and that any earlier copy in the
    /// target folder may be replaced. LinkNewButton stays disabled from here until a dialog choice,
    /// a failure or the completion handler enables it again.
    /// </summary>
    private void OnStartDownloadClick2(object sender, EventArgs e)
    {
        try
        {
            // HasWebClient returning true means a download is still running. The click is refused,
            // so two downloads never write to the same file.
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton(Module.bv<string>(2417737408u), Module.bs<string>(539719851u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(LinkNewButton, false);
            LoadConfigXml(Module.bw<string>(2323503815u));

            // A missing folder is just created, and the download starts without the existing-file
            // prompt or the DownloadFile check.
            if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bt<string>(2854699120u))))
            {
                CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(2854699120u)));
            }
            else
            {
                // If targetPath already exists, the user chooses with a Yes/No/Cancel dialog. No
                // runs the existing copy through LaunchProcess, Yes wipes and recreates the
                // folder, and Cancel or closing the dialog only re-enables the button.
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3844612532u), targetPath)))
                {
                    DialogResult answer = ShowMessageWithDefaultButton(Module.bv<string>(167657971u), Module.bt<string>(2603496073u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(LinkNewButton, true);
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bv<string>(2172820974u)), targetPath);
                        return;
                    }
                    // Any answer other than Yes stops here, so Cancel and a closed dialog both act
                    // as Cancel.
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(LinkNewButton, true);
                        return;
                    }
                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bt<string>(2854699120u)), true);
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(2854699120u)));
                }

                // Only on the path where the folder already existed does DownloadFile(sourceUrl)
                // have to return true before the real download starts. A false result is logged in
                // batch mode or shown as an error box otherwise.
                if (!DownloadFile(sourceUrl))
                {
                    if (isBusy)
                    {
                        SetControlEnabled(LinkNewButton, true);
                        logText = ConcatThreeStrings(logText, Module.bt<string>(883908778u), GetNewLine());
                        ClickButton(BrowseButton2);
                    }
                    else
                    {
                        ShowMessageWithOptions(ConcatFourStrings(Module.bu<string>(3468899818u), GetNewLine(), GetNewLine(), Module.bv<string>(3426736163u)), Module.bw<string>(3739836821u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bu<string>(960888269u));
                        SetControlEnabled(LinkNewButton, true);
                    }
                    return;
                }
            }

            // The new client is stored in webClient, which the busy check above tests. Both
            // handlers are attached before DownloadFileAsync, so no progress or completion event
            // can be missed.
            WebClient client = webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(HandleDownloadResult));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged11));
                StartStopwatch(stopwatch);
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1250146311u), fileName));
            }
            finally
            {
                if (client != null)
                    DisposeObject(client);
            }
        }
        catch (Exception ex)
        {
            // An exception while starting clears webClient, so the next click is not refused as if
            // a download were running.
            webClient = null;
            if (!isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(LinkNewButton, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(3931846208u), GetNewLine());
                ClickButton(BrowseButton2);
            }
            SetControlEnabled(LinkNewButton, true);
        }
    }

    /// <summary>
    /// Runs for each progress event. Along with updating the labels, it records the size that
    /// HandleDownloadResult later checks the file against.
    /// </summary>
    private void OnDownloadProgressChanged11(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes divided by 1024 and then by elapsed seconds. For example, 2,097,152 bytes
        // after 4 seconds gives 2048 / 4 = 512.
        speedLabel2.Text = string.Format(Module.bs<string>(190193273u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(2474567553u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bv<string>(4063548201u);
        // Sizes are shown in megabytes, dividing by 1024 twice: 5,242,880 bytes becomes 5.
        bytesLabel2.Text = string.Format(Module.bs<string>(135154892u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bv<string>(4236196385u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bv<string>(4236196385u)));
        // totalBytes is overwritten on every event, so only the value from the last event reaches
        // the completion check.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Does the same job as HandleDownloadFinished for the download started by
    /// OnStartDownloadClick2. It uses DataOffset as its retry counter, ExtractEntriesWork for a
    /// complete file, LinkNewButton for re-enabling and retries, and BrowseButton2 to move on in
    /// batch mode.
    /// </summary>
    private void HandleDownloadResult(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessage(Module.bv<string>(1441282047u));
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(1335343463u), fileName)))
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(2098500697u), fileName));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
                    SetControlText(speedLabel2, Module.bt<string>(2046252179u));
                    SetControlText(percentLabel2, Module.bv<string>(3087092840u));
                    SetControlText(messageLabel, "");
                    if (isBusy)
                        ResetRecordingState();
                    SetControlEnabled(LinkNewButton, true);
                }
                else if (IsInternetAvailable())
                {
                    ShowMessage(Module.bu<string>(4141330352u));
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(1335343463u), fileName)))
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(1335343463u), fileName));
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bu<string>(542910478u));
                    SetControlText(speedLabel2, Module.bs<string>(3939600832u));
                    SetControlText(percentLabel2, Module.bt<string>(1241430882u));
                    SetControlText(messageLabel, "");
                    if (isBusy)
                        ResetRecordingState();
                    SetControlEnabled(LinkNewButton, true);
                }
                return;
            }

            // The file is complete only when its length on disk equals the totalBytes stored by
            // OnDownloadProgressChanged11. It then goes to ExtractEntriesWork on a
            // BackgroundWorker, so the form stays responsive.
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1250146311u), fileName))) == totalBytes)
            {
                SetControlText(statusLabel, Module.bu<string>(3224250427u));
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractEntriesWork));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(ExtractEntriesCompleted));
                RunWorkerAsync(worker);
                return;
            }

            // DataOffset counts retries here, allowing two retries (0 to 1, then 1 to 2) before
            // the third short file is treated as a failure.
            if (DataOffset < 2)
            {
                DataOffset++;
                if (DirectoryExists(ConcatText(GetStartupPath(), Module.bv<string>(2172820974u))))
                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bv<string>(2172820974u)), true);
                // Clicking LinkNewButton runs OnStartDownloadClick2 again after the folder has
                // been deleted. That start therefore takes the create-folder path and skips the
                // existing-file prompt.
                SetControlText(messageLabel, Module.bt<string>(1417869264u));
                SetControlEnabled(LinkNewButton, true);
                ClickButton(LinkNewButton);
                SetControlEnabled(LinkNewButton, false);
                return;
            }

            if (!isBusy)
            {
                ShowMessageWithDefaultButton(Module.bw<string>(416954091u), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(LinkNewButton, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(2016984909u), GetNewLine());
                ClickButton(BrowseButton2);
            }
            // The counter goes back to 0 after a final failure, so a later manual attempt again
            // gets its full retries.
            DataOffset = 0;
            SetProgressValue(progressBar2, 0);
            SetControlText(bytesLabel2, Module.bt<string>(1955965242u));
            SetControlText(speedLabel2, Module.bu<string>(3038667837u));
            SetControlText(percentLabel2, Module.bs<string>(4265007045u));
            SetControlText(messageLabel, "");
            SetControlEnabled(LinkNewButton, true);
        }
        catch (Exception ex)
        {
            webClient = null;
            if (!isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(LinkNewButton, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(3931846208u), GetNewLine());
                ClickButton(BrowseButton2);
            }
            SetControlEnabled(LinkNewButton, true);
        }
    }

    /// <summary>
    /// Starts an outside process with two fixed strings from Module. Any exception is shown in a
    /// message box instead of reaching the caller.
    /// </summary>
    private void OnContactLinkClick(object sender, EventArgs e)
    {
        try
        {
            StartProcessWithArguments(Module.bs<string>(4189575711u), Module.bu<string>(113708170u));
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    private void OnCheckForUpdatesClick(object sender, EventArgs e)
    {
        try
        {
            // The process is started only when IsWindowsXpOrLater returns false. When it returns
            // true, the click does nothing.
            if (!IsWindowsXpOrLater())
                StartProcessWithArguments(Module.bw<string>(1752659939u), Module.bt<string>(809144113u));
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    /// <summary>
    /// Works like OnContactLinkClick with the same first string but a different second argument.
    /// Failures are shown in a message box.
    /// </summary>
    private void OnSupportLinkClick(object sender, EventArgs e)
    {
        try
        {
            StartProcessWithArguments(Module.bs<string>(4189575711u), Module.bv<string>(3732307675u));
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }
}
