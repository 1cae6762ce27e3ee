/*
 * Downloads a file from sourceUrl into a folder under the startup path, shows its progress, and
 * passes a complete download to a background worker. StartDownload and BeginDownload follow the
 * same chain: refuse if HasWebClient reports true, prepare the folder, ask NeedsUpdate whether
 * anything is newer, and possibly ask the user. They then check DownloadFile(sourceUrl) before
 * starting an asynchronous web client. The progress handler records totalBytes, and the completion
 * handler compares the saved file's size against it, retrying a limited number of times.
 * webClient, stopwatch, totalBytes, Counter10, logText and isBusy are shared across these methods.
 * With isBusy set, failures are appended to logText and CancelButton is clicked instead of showing
 * a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Turns a click into one of four outcomes: refuse, run the existing program, stop, or start an
    /// asynchronous download. Only the last leaves startButton5 disabled; every other exit,
    /// including the catch block, enables it again.
    /// </summary>
    private void StartDownload()
    {
        try
        {
            // Returns before the button is touched, so a refused second request leaves the running
            // download's controls alone.
            if (HasWebClient())
            {
                ShowMessageBox(Module.ca<string>(1585811447u), Module.ca<string>(2153864061u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // Disabled before the file-system work so the button cannot be pressed again while
            // this method or the later download is in progress.
            SetControlEnabled(startButton5, false);
            LoadConfig(Module.cb<string>(151472397u));

            // The folder is prepared in a fixed order. A missing folder is created. A folder
            // lacking the checked file is wiped and recreated. An up-to-date folder leads to
            // running the existing program. Only when an update exists does the busy flag or the
            // user decide what happens.
            if (!DirectoryExists(JoinPaths(GetStartupPath(), Module.cb<string>(3944798854u))))
            {
                EnsureDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(1898900650u)));
            }
            else if (!FileExists(JoinPaths(GetStartupPath(), Module.bz<string>(3822724007u))))
            {
                DeleteDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(2450574447u)), true);
                EnsureDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(2044639626u)));
            }
            else if (!NeedsUpdate(JoinPaths(GetStartupPath(), Module.cb<string>(694127121u)), sourceUrl))
            {
                SetControlEnabled(startButton5, true);
                // With isBusy set there is no user to launch a program for, so the cancel path is
                // taken instead.
                if (isBusy)
                {
                    ClickButton(CancelButton);
                    return;
                }
                RunProcess(JoinPaths(GetStartupPath(), Module.cb<string>(2864746017u)), Module.cb<string>(1743679295u));
                return;
            }
            else if (isBusy)
            {
                DeleteDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(3346134998u)), true);
                EnsureDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(1898900650u)));
            }
            else
            {
                // The three answers map as follows. Yes wipes the folder and falls through to the
                // download. No runs the existing program. Cancel, or closing the dialog, only
                // enables the button again.
                DialogResult answer = ShowMessageBox(JoinFourStrings(Module.ca<string>(4017321402u), GetNewLine(), GetNewLine(), Module.ca<string>(319834039u)), Module.cb<string>(3571456281u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (answer == DialogResult.No)
                {
                    SetControlEnabled(startButton5, true);
                    RunProcess(JoinPaths(GetStartupPath(), Module.bx<string>(3485709736u)), Module.cb<string>(1743679295u));
                    return;
                }
                if (answer != DialogResult.Yes)
                {
                    SetControlEnabled(startButton5, true);
                    return;
                }
                DeleteDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(1898900650u)), true);
                EnsureDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(2450574447u)));
            }

            // DownloadFile is consulted before any client exists, so a false result needs no
            // cleanup beyond enabling the button.
            if (!DownloadFile(sourceUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(startButton5, true);
                    logText = JoinThreeStrings(logText, Module.cb<string>(3755499262u), GetNewLine());
                    ClickButton(CancelButton);
                    return;
                }
                ShowMessageWithOptions(JoinFourStrings(Module.bz<string>(3937329490u), GetNewLine(), GetNewLine(), Module.ca<string>(2263896072u)), Module.bx<string>(2590038124u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.cb<string>(2787974858u));
                SetControlEnabled(startButton5, true);
                return;
            }

            // Both handlers are attached before the asynchronous call so no progress or completion
            // event is missed. The stopwatch starts just before the transfer, so the measured time
            // covers only the download.
            using (webClient = CreateWebClient())
            {
                AddDownloadCompletedHandler(webClient, OnDownloadCompleted5);
                AddDownloadProgressHandler(webClient, OnDownloadProgress);
                StartStopwatch(stopwatch);
                DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinPaths(GetStartupPath(), Module.bz<string>(3957265036u)));
            }
        }
        catch (Exception ex)
        {
            // Clears the shared client reference so later code does not see a client from the
            // failed attempt.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton5, true);
                logText = JoinThreeStrings(logText, Module.ca<string>(1073924542u), GetNewLine());
                ClickButton(CancelButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(startButton5, true);
        }
    }

    /// <summary>
    /// Derives three displays from each progress event. Speed in KB/s is bytes received / 1024 /
    /// elapsed seconds; for example, 2,097,152 bytes after 4 s gives 512. Size is shown in MB, so
    /// 5,242,880 bytes shows as 5. With zero elapsed seconds the double division gives infinity or
    /// NaN instead of throwing.
    /// </summary>
    private void OnDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.cc<string>(330982039u), (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString(Module.bx<string>(59296874u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.cc<string>(2782623254u);
        sizeLabel.Text = string.Format(Module.bz<string>(1683735766u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bx<string>(815504809u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ca<string>(2747524224u)));
        // Stored on every event so the completion handler can check the file on disk against the
        // last reported total. WebClient reports -1 here when the length is unknown.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Handles the end of the download started by StartDownload. A cancelled download resets the
    /// display; a finished one is checked for size and then either retried or handed to a worker.
    /// The stopwatch and client reference are reset first, so the next attempt measures speed from
    /// zero.
    /// </summary>
    private void OnDownloadCompleted5(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;

            // Cancellation is split by IsInternetAvailable only to choose the message and icon.
            // Both branches delete the partial file and reset the labels the same way.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bz<string>(3711818974u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                // Deletion is guarded by an existence check so a download cancelled before writing
                // anything does not fail here.
                if (FileExists(JoinPaths(GetStartupPath(), Module.bz<string>(3957265036u))))
                {
                    DeleteFile(JoinPaths(GetStartupPath(), Module.cb<string>(2398862452u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, Module.cc<string>(1005658685u));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, Module.cc<string>(1005658685u));
                SetControlText(speedLabel2, Module.bz<string>(2578376930u));
                SetControlText(percentLabel2, Module.cc<string>(3525926197u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetStatusLabels();
                }
                SetControlEnabled(startButton5, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.cb<string>(1057995475u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinPaths(GetStartupPath(), Module.bx<string>(237108721u))))
                {
                    DeleteFile(JoinPaths(GetStartupPath(), Module.cb<string>(2398862452u)));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel, Module.cc<string>(1005658685u));
                SetControlText(speedLabel2, Module.bz<string>(2578376930u));
                SetControlText(percentLabel2, Module.cc<string>(3525926197u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetStatusLabels();
                }
                SetControlEnabled(startButton5, true);
            }
            else if (!IsCancelled(e))
            {
                if (GetFileSize(CreateFileInfo(JoinPaths(GetStartupPath(), Module.cb<string>(2398862452u)))) != totalBytes)
                {
                    // Counter10 limits retries. Starting from 0, the first mismatch makes it 1 and
                    // retries, and the second makes it 2 and retries. The third sees 2, gives up,
                    // and resets it to 0 for the next run. That allows two retries in all.
                    if (Counter10 >= 2)
                    {
                        if (isBusy)
                        {
                            SetControlEnabled(startButton5, true);
                            SetControlText(messageLabel, "");
                            logText = JoinThreeStrings(logText, Module.bz<string>(1700474674u), GetNewLine());
                            ClickButton(CancelButton);
                        }
                        else
                        {
                            ShowMessageBox(Module.ca<string>(3718600298u), Module.bz<string>(3695206019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        Counter10 = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(sizeLabel, Module.cb<string>(2179062197u));
                        SetControlText(speedLabel2, Module.ca<string>(1615238766u));
                        SetControlText(percentLabel2, Module.cb<string>(244013389u));
                        SetControlText(messageLabel, "");
                        SetControlEnabled(startButton5, true);
                    }
                    else
                    {
                        // Incremented before the retry so the next completion sees the updated
                        // count.
                        Counter10++;
                        // The folder is removed before retrying so the next attempt starts from an
                        // empty target.
                        if (DirectoryExists(JoinPaths(GetStartupPath(), Module.cc<string>(2044639626u))))
                        {
                            DeleteDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(1898900650u)), true);
                        }
                        SetControlText(messageLabel, Module.ca<string>(507781813u));
                        // The button is enabled so it can be clicked programmatically, then
                        // disabled again while the retried download runs.
                        SetControlEnabled(startButton5, true);
                        ClickButton(startButton5);
                        SetControlEnabled(startButton5, false);
                    }
                }
                else
                {
                    // The status label is set only when isBusy is false.
                    if (!isBusy)
                    {
                        SetControlText(statusLabel, Module.bx<string>(790235077u));
                    }
                    // Work on the downloaded file runs on a BackgroundWorker so the form stays
                    // responsive. HandleUploadCompleted receives its result.
                    BackgroundWorker worker = CreateWorker();
                    AddDoWorkHandler(worker, HandlerCache.Instance.ExtractArchiveAndAddFolders);
                    AddCompletedHandler(worker, HandleUploadCompleted);
                    StartWorker(worker);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception ends the attempt the same way as in StartDownload: clear the client,
            // log and cancel when busy, otherwise show the exception text, and always enable the
            // button.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton5, true);
                logText = JoinThreeStrings(logText, Module.ca<string>(1073924542u), GetNewLine());
                ClickButton(CancelButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(startButton5, true);
        }
    }

    /// <summary>
    /// Runs the same decision chain as StartDownload, with a different configuration argument and
    /// different file checks and prompts. It attaches OnDownloadCompleted6 and
    /// HandleDownloadProgress3, so its completion is not handled by OnDownloadCompleted5.
    /// </summary>
    private void BeginDownload()
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageBox(Module.bz<string>(89556823u), Module.ca<string>(2153864061u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(startButton5, false);
            LoadConfig(Module.cb<string>(3796513147u));

            // Folder preparation follows the same order as in StartDownload: create if missing,
            // wipe if the checked file is absent, run the existing program if nothing newer is
            // found.
            if (!DirectoryExists(JoinPaths(GetStartupPath(), Module.cb<string>(3944798854u))))
            {
                EnsureDirectory(JoinPaths(GetStartupPath(), Module.ca<string>(3346134998u)));
            }
            else if (!FileExists(JoinPaths(GetStartupPath(), Module.bz<string>(139899500u))))
            {
                DeleteDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(1898900650u)), true);
                EnsureDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(1898900650u)));
            }
            else if (!NeedsUpdate(JoinPaths(GetStartupPath(), Module.cc<string>(4137137912u)), sourceUrl))
            {
                SetControlEnabled(startButton5, true);
                if (isBusy)
                {
                    ClickButton(CancelButton);
                    return;
                }
                RunProcess(JoinPaths(GetStartupPath(), Module.bz<string>(2948270295u)), Module.cc<string>(587738344u));
                return;
            }
            else if (isBusy)
            {
                DeleteDirectory(JoinPaths(GetStartupPath(), Module.bx<string>(2450574447u)), true);
                EnsureDirectory(JoinPaths(GetStartupPath(), Module.cc<string>(2044639626u)));
            }
            else
            {
                // Yes wipes and downloads, No runs the existing program, and any other answer only
                // enables the button again.
                DialogResult answer = ShowMessageBox(JoinFourStrings(Module.cb<string>(209356714u), GetNewLine(), GetNewLine(), Module.bz<string>(3587371671u)), Module.bx<string>(4086567808u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (answer == DialogResult.No)
                {
                    SetControlEnabled(startButton5, true);
                    RunProcess(JoinPaths(GetStartupPath(), Module.cb<string>(2864746017u)), Module.bz<string>(1491954972u));
                    return;
                }
                if (answer != DialogResult.Yes)
                {
                    SetControlEnabled(startButton5, true);
                    return;
                }
                DeleteDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(1898900650u)), true);
                EnsureDirectory(JoinPaths(GetStartupPath(), Module.bz<string>(1898900650u)));
            }

            // As in StartDownload, a false result from DownloadFile ends the attempt before a
            // client is created.
            if (!DownloadFile(sourceUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(startButton5, true);
                    logText = JoinThreeStrings(logText, Module.cc<string>(1761075298u), GetNewLine());
                    ClickButton(CancelButton);
                    return;
                }
                ShowMessageWithOptions(JoinFourStrings(Module.cb<string>(4142533662u), GetNewLine(), GetNewLine(), Module.bx<string>(854813281u)), Module.bx<string>(2590038124u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bz<string>(3509944454u));
                SetControlEnabled(startButton5, true);
                return;
            }

            // Handlers are attached and the stopwatch is started before the asynchronous call, so
            // the first progress event already has a running timer.
            using (webClient = CreateWebClient())
            {
                AddDownloadCompletedHandler(webClient, OnDownloadCompleted6);
                AddDownloadProgressHandler(webClient, HandleDownloadProgress3);
                StartStopwatch(stopwatch);
                DownloadFileAsyncTo(webClient, CreateUri(sourceUrl), JoinPaths(GetStartupPath(), Module.cb<string>(2398862452u)));
            }
        }
        catch (Exception ex)
        {
            // Same recovery as the other catch blocks: clear the client, log and cancel when busy,
            // otherwise show the exception message, then enable the button.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton5, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(1700474674u), GetNewLine());
                ClickButton(CancelButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(startButton5, true);
        }
    }
}
