/*
 * Downloads a file inside the form and then runs it or hands off to the next step. A button click
 * checks the Windows version, and StartDownload4 decides whether an existing copy can be run or
 * must be fetched again. A WebClient then writes the file asynchronously into a folder under the
 * startup path. HandleProgressChanged updates the speed, size and percent labels and records
 * totalBytes, which the completion handlers compare with the saved file's size to decide success;
 * they retry up to twice before giving up. When isBusy is set, errors are appended to logText and
 * another button is clicked instead of a message box being shown.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for a download tracked by Counter48 and cancelButton6. It first returns
    /// the form to an idle state, then sorts the outcome into cancelled, complete, retry or final
    /// failure.
    /// </summary>
    private void HandleDownloadCompleted4(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Cleared first, so the webClient field no longer names the finished client whichever
            // path follows; the catch block clears it as well.
            this.webClient = null;
            this.ResetStopwatch(this.stopwatch);
            this.SetProgressValue(this.progressBar, 0);
            this.SetControlEnabled(this.cancelButton6, true);
            // Cancellation splits on connectivity. With no connection a message with the Hand icon
            // is shown, with one a different message with the Asterisk icon; both then delete the
            // partial file and, in isBusy mode, reset the status labels.
            if (this.IsCancelled(e) && !this.IsInternetAvailable())
            {
                this.ShowMessageBox(Module.cb<string>(2220076082u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(1498348248u), this.targetPath)))
                {
                    this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.ca<string>(7743740u), this.targetPath));
                }
                if (this.isBusy)
                {
                    this.ResetStatusLabels();
                }
            }
            else if (this.IsCancelled(e))
            {
                if (this.IsInternetAvailable())
                {
                    this.ShowMessageBox(Module.cb<string>(1057995475u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.ca<string>(7743740u), this.targetPath)))
                    {
                        this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.cc<string>(2625988788u), this.targetPath));
                    }
                    if (this.isBusy)
                    {
                        this.ResetStatusLabels();
                    }
                }
            }
            // These label resets run for every outcome, cancelled or not, before the early return
            // below.
            this.SetControlText(this.bytesLabel, Module.cb<string>(2179062197u));
            this.SetControlText(this.speedLabel, Module.cc<string>(3934155602u));
            this.SetControlText(this.percentLabel, Module.cb<string>(244013389u));
            if (!this.isBusy)
            {
                this.SetControlText(this.statusGroup, Module.bx<string>(1352744979u));
            }
            else
            {
                this.SetControlText(this.statusGroup, Module.cb<string>(4002744767u));
            }
            // A cancelled transfer stops here, so it never reaches the size check or the retry
            // counter.
            if (this.IsCancelled(e))
            {
                return;
            }
            // The file on disk must be exactly as long as the last TotalBytesToReceive seen by
            // HandleProgressChanged. A 10,485,760 byte file with totalBytes 10,485,760 counts as
            // complete, while 10,485,759 falls through to the retry logic.
            if (this.GetFileSize(this.CreateFileInfo(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(1498348248u), this.targetPath))) == this.totalBytes)
            {
                // Outside isBusy mode the downloaded file is passed to RunProcess with a program
                // under the startup path; in isBusy mode the next step is triggered by clicking
                // startButton2.
                if (!this.isBusy)
                {
                    this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(975954081u)), this.targetPath);
                }
                else
                {
                    this.ClickButton(this.startButton2);
                }
                return;
            }
            // Counter48 allows two automatic retries. A first mismatch moves it from 0 to 1 and a
            // second from 1 to 2; a third finds it at 2 and falls through to the failure report
            // below.
            if (this.Counter48 < 2)
            {
                this.Counter48++;
                // The incomplete file is removed so the retry starts with no file at the target
                // path.
                if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(1498348248u), this.targetPath)))
                {
                    this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(1498348248u), this.targetPath));
                }
                this.SetControlText(this.statusGroup, Module.cc<string>(4078044602u));
                // cancelButton6 is enabled only for the simulated click and then disabled again,
                // so it stays unusable after the click.
                this.SetControlEnabled(this.cancelButton6, true);
                this.ClickButton(this.cancelButton6);
                this.SetControlEnabled(this.cancelButton6, false);
                return;
            }
            // On final failure a message box is shown outside isBusy mode; in isBusy mode a
            // logText entry is added and startButton2 is clicked so processing continues.
            if (!this.isBusy)
            {
                this.ShowMessageBox(Module.cb<string>(3305385530u), Module.cc<string>(457911901u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                this.SetControlEnabled(this.cancelButton6, true);
                this.SetControlText(this.statusGroup, Module.bx<string>(3597059354u));
                this.logText = this.JoinThreeStrings(this.logText, Module.cc<string>(2039320311u), this.GetNewLine());
                this.ClickButton(this.startButton2);
            }
            // Resetting the counter gives the next download a fresh allowance of two retries.
            this.Counter48 = 0;
            this.SetProgressValue(this.progressBar, 0);
            this.SetControlEnabled(this.cancelButton6, true);
            this.SetControlText(this.bytesLabel, Module.bx<string>(4005143116u));
            this.SetControlText(this.speedLabel, Module.ca<string>(1615238766u));
            this.SetControlText(this.percentLabel, Module.ca<string>(561648115u));
            if (!this.isBusy)
            {
                this.SetControlText(this.statusGroup, Module.bz<string>(99776502u));
            }
            else
            {
                this.SetControlText(this.statusGroup, Module.cc<string>(2112634127u));
            }
        }
        catch (Exception ex)
        {
            // The exception path also clears webClient. It either shows the exception text or, in
            // isBusy mode, logs and clicks startButton2, and it re-enables cancelButton6 in both
            // cases.
            this.webClient = null;
            if (this.isBusy)
            {
                this.SetControlEnabled(this.cancelButton6, true);
                this.logText = this.JoinThreeStrings(this.logText, Module.cb<string>(868757479u), this.GetNewLine());
                this.ClickButton(this.startButton2);
            }
            else
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            this.SetControlEnabled(this.cancelButton6, true);
        }
    }

    private void HandleButtonClick(object sender, EventArgs e)
    {
        // The download starts only when IsLegacyWindows and IsWindowsVista both return false.
        // Otherwise isBusy mode skips ahead via startButton4 and interactive mode shows a warning.
        if (!this.IsLegacyWindows() && !this.IsWindowsVista())
        {
            this.StartDownload4();
            return;
        }
        if (this.isBusy)
        {
            this.ClickButton(this.startButton4);
            return;
        }
        this.ShowMessageBox(Module.cb<string>(1493439973u), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
    }

    private void StartDownload4()
    {
        try
        {
            // If HasWebClient reports an existing client, a message is shown and nothing else
            // happens, so a second transfer cannot start over a running one.
            if (this.HasWebClient())
            {
                this.ShowMessageBox(Module.cc<string>(2817015377u), Module.bx<string>(691040174u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // startButton2 stays disabled until one of the paths below re-enables it. Once the
            // transfer is launched, HandleDownloadFinished2 re-enables it.
            this.SetControlEnabled(this.startButton2, false);
            this.LoadConfig(Module.ca<string>(4152960962u));
            // An existing copy at the startup path's folder plus targetPath2 is checked against
            // sourceUrl with NeedsUpdate before anything is fetched.
            if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(1498348248u), this.targetPath2)))
            {
                if (!this.NeedsUpdate(this.JoinThreeStrings(this.GetStartupPath(), Module.bz<string>(1498348248u), this.targetPath2), this.sourceUrl))
                {
                    // When NeedsUpdate returns false there is no download: the existing file is
                    // run, or in isBusy mode startButton4 is clicked to move on.
                    this.SetControlEnabled(this.startButton2, true);
                    if (!this.isBusy)
                    {
                        this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(2593733016u)), this.targetPath2);
                    }
                    else
                    {
                        this.ClickButton(this.startButton4);
                    }
                    return;
                }
                // In isBusy mode no prompt is shown, and the existing copy is left in place while
                // the code goes straight on to the download.
                if (!this.isBusy)
                {
                    DialogResult messageBoxResult = this.ShowMessageBox(this.JoinFourStrings(Module.bz<string>(3355341926u), this.GetNewLine(), this.GetNewLine(), Module.cc<string>(2460137233u)), Module.ca<string>(481043423u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No runs the existing copy. Cancel, which is also what closing the dialog
                    // returns, only re-enables the button. Yes deletes the copy and continues to
                    // the download.
                    if (messageBoxResult == DialogResult.No)
                    {
                        this.SetControlEnabled(this.startButton2, true);
                        this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(469166055u)), this.targetPath2);
                        return;
                    }
                    if (messageBoxResult != DialogResult.Yes)
                    {
                        this.SetControlEnabled(this.startButton2, true);
                        return;
                    }
                    this.DeleteFile(this.JoinThreeStrings(this.GetStartupPath(), Module.cb<string>(1406155592u), this.targetPath2));
                }
            }
            this.LoadConfig(Module.bz<string>(388416247u));
            // A false result from DownloadFile(sourceUrl) ends the attempt before any WebClient
            // exists, so neither completion handler runs for it.
            if (!this.DownloadFile(this.sourceUrl))
            {
                if (!this.isBusy)
                {
                    this.ShowMessageWithOptions(this.JoinFourStrings(Module.ca<string>(2996588318u), this.GetNewLine(), this.GetNewLine(), Module.cc<string>(3684825448u)), Module.cb<string>(4173034325u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.ca<string>(4233565654u));
                    this.SetControlEnabled(this.startButton2, true);
                }
                else
                {
                    this.SetControlEnabled(this.startButton2, true);
                    this.logText = this.JoinThreeStrings(this.logText, Module.bz<string>(1293151137u), this.GetNewLine());
                    this.ClickButton(this.startButton4);
                }
                return;
            }
            // configPath is created when missing, before the asynchronous write begins.
            if (!this.DirectoryExists(configPath))
            {
                this.EnsureDirectory(configPath);
            }
            // The client is stored in the webClient field before the transfer starts. The field is
            // cleared by the completion handlers and by each catch block.
            WebClient client = this.CreateWebClient();
            this.webClient = client;
            try
            {
                // Both handlers are attached before DownloadFileAsyncTo starts the transfer, so
                // its first events already reach them. The stopwatch starts just before the call,
                // so the speed in HandleProgressChanged measures only the transfer.
                this.AddDownloadCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.HandleDownloadFinished2));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.HandleProgressChanged));
                this.StartStopwatch(this.stopwatch);
                // The destination uses targetPath, the name the completion handler later measures
                // and deletes.
                this.DownloadFileAsyncTo(this.webClient, this.CreateUri(this.sourceUrl), this.JoinThreeStrings(this.GetStartupPath(), Module.cb<string>(1406155592u), this.targetPath));
            }
            finally
            {
                // The local reference is disposed as soon as the asynchronous call has been
                // issued; the webClient field still refers to the same object.
                if (client != null)
                {
                    this.DisposeResource(client);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception during setup or launch clears webClient and reports the error.
            // startButton2 is re-enabled whether or not isBusy is set.
            this.webClient = null;
            if (!this.isBusy)
            {
                this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                this.SetControlEnabled(this.startButton2, true);
                this.logText = this.JoinThreeStrings(this.logText, Module.cc<string>(1682442167u), this.GetNewLine());
                this.ClickButton(this.startButton4);
            }
            this.SetControlEnabled(this.startButton2, true);
        }
    }

    private void HandleProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed in KB/s is bytes received divided by 1024 and by elapsed seconds: 5,242,880 bytes
        // after 10 s gives 5120 / 10 = 512. If the elapsed time is still zero, the double division
        // yields infinity or NaN instead of throwing.
        speedLabel.Text = String.Format(Module.cb<string>(2025519879u), (GetBytesReceived(e) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString(Module.bx<string>(59296874u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1532440851u);
        // Sizes are converted to megabytes by dividing twice by 1024, so 5,242,880 bytes becomes 5
        // before formatting.
        bytesLabel.Text = String.Format(Module.ca<string>(1857052842u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bz<string>(2807084084u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.cb<string>(556354636u)));
        // Each event overwrites totalBytes, so the completion handler compares against the latest
        // total reported.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for transfers started by StartDownload4. It follows the same steps as
    /// HandleDownloadCompleted4 but uses startButton2 and Counter49, and calls DownloadUpdate2 on
    /// success.
    /// </summary>
    private void HandleDownloadFinished2(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(this.stopwatch);
            SetProgressValue(progressBar, 0);
            SetControlEnabled(startButton2, true);
            // Cancellation is split on connectivity as in the other handler: one message without a
            // connection, another with one, then the partial file is deleted and isBusy mode
            // resets the labels.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bz<string>(3711818974u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1498348248u), targetPath)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.ca<string>(7743740u), targetPath));
                }
                if (isBusy)
                {
                    ResetStatusLabels();
                }
            }
            else if (IsCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    ShowMessageBox(Module.bz<string>(2006609045u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.cb<string>(1406155592u), targetPath)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(3676600021u), targetPath));
                    }
                    if (isBusy)
                    {
                        ResetStatusLabels();
                    }
                }
            }
            SetControlText(bytesLabel, Module.cb<string>(2179062197u));
            SetControlText(speedLabel, Module.cb<string>(2527160718u));
            SetControlText(percentLabel, Module.cb<string>(244013389u));
            // The test here is positive, so the first text is the one used in isBusy mode.
            if (isBusy)
            {
                SetControlText(statusGroup, Module.bz<string>(1256224777u));
            }
            else
            {
                SetControlText(statusGroup, Module.cc<string>(3738441494u));
            }
            if (IsCancelled(e))
            {
                return;
            }
            // The same exact-size test against totalBytes applies here; a match calls
            // DownloadUpdate2 whether or not isBusy is set.
            if (GetFileSize(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1498348248u), targetPath))) == totalBytes)
            {
                DownloadUpdate2();
                return;
            }
            // Counter49 allows two retries in the same way. Each retry clicks startButton2, which
            // is enabled only for that click and disabled again afterwards.
            if (Counter49 < 2)
            {
                Counter49++;
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.cc<string>(2625988788u), targetPath)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.ca<string>(7743740u), targetPath));
                }
                SetControlText(statusGroup, Module.bz<string>(950090406u));
                SetControlEnabled(startButton2, true);
                ClickButton(startButton2);
                SetControlEnabled(startButton2, false);
                return;
            }
            // After the third mismatch, isBusy mode logs and clicks startButton4 to move on;
            // otherwise an error box is shown.
            if (isBusy)
            {
                SetControlEnabled(startButton2, true);
                SetControlText(statusGroup, Module.cc<string>(2112634127u));
                logText = JoinThreeStrings(logText, Module.cb<string>(3464246055u), GetNewLine());
                ClickButton(startButton4);
            }
            else
            {
                ShowMessageBox(Module.ca<string>(3718600298u), Module.bx<string>(2590038124u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            // Resetting Counter49 gives the next transfer a fresh allowance of two retries.
            Counter49 = 0;
            SetProgressValue(progressBar, 0);
            SetControlEnabled(startButton2, true);
            SetControlText(bytesLabel, Module.bz<string>(3368758243u));
            SetControlText(speedLabel, Module.bz<string>(2578376930u));
            SetControlText(percentLabel, Module.bz<string>(2692730507u));
            if (!isBusy)
            {
                SetControlText(statusGroup, Module.bz<string>(99776502u));
            }
            else
            {
                SetControlText(statusGroup, Module.bz<string>(1256224777u));
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            // The exception path clears webClient and either shows the exception text or, in
            // isBusy mode, logs and clicks startButton4; startButton2 is re-enabled on both
            // branches.
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(startButton2, true);
                logText = JoinThreeStrings(logText, Module.cb<string>(3464246055u), GetNewLine());
                ClickButton(startButton4);
            }
            SetControlEnabled(startButton2, true);
        }
    }
}
