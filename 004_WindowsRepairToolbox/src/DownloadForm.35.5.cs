/*
 * Runs two download flows for helper tools and keeps their progress display and retries in step.
 * Each click handler refuses to start while a download is active, then loads settings through
 * LoadConfig, which sets sourceUrl and targetPath. It then checks what is already under the
 * startup folder and either runs the tool it finds or clears the folder. Only then does it start
 * an asynchronous WebClient download whose progress and completion events come back to the
 * matching handlers here. When the first flow finishes, it checks the downloaded size and retries
 * up to twice through a simulated button click. If the size is right, it hands the file to a
 * background worker.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Picks a settings key by whether the OS is 64-bit and reuses or replaces the tool folder. It
    /// starts a new download only when the folder is missing, lacks the target file, or holds an
    /// outdated copy the user agrees to replace.
    /// </summary>
    private void DownloadButton_Click(object sender, EventArgs e)
    {
        try
        {
            // Only one download can run at a time, so a second click while one is active just
            // warns and leaves the button state alone.
            if (this.HasWebClient())
            {
                this.ShowMessageBox(Module.bx<string>(2856774184u), Module.bz<string>(2564960613u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // Every early return below turns the button back on, and so does the catch block. The
            // download path leaves it off, and OnDownloadFileCompleted turns it back on.
            this.SetControlEnabled(this.PrintOptionButton2, false);
            // The 64-bit and 32-bit branches follow the same steps and differ only in the settings
            // key and the folder keys they pass. A change to one branch usually has to be mirrored
            // in the other.
            if (this.Is64BitOs())
            {
                this.LoadConfig(Module.cb<string>(619557160u));
                // LoadConfig must run first, because targetPath and sourceUrl, used in the checks
                // below, come from it.
                if (this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(2842698865u))))
                {
                    // If the folder exists but the target file is missing, the folder is wiped and
                    // recreated so the new download starts clean.
                    if (!this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(716273327u), this.targetPath)))
                    {
                        this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(3311266572u)), true);
                        this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(4094885368u)));
                    }
                    else if (this.NeedsUpdate(this.JoinThreeStrings(this.GetStartupPath(), Module.cb<string>(3793457734u), this.targetPath), this.sourceUrl))
                    {
                        // The target file exists and NeedsUpdate reports a newer version at
                        // sourceUrl, so the user chooses. Yes downloads again, No runs the
                        // installed copy, and Cancel or closing the dialog does nothing.
                        DialogResult answer = this.ShowMessageBox(this.JoinFourStrings(Module.cc<string>(2941680454u), this.GetNewLine(), this.GetNewLine(), Module.ca<string>(319834039u)), Module.bz<string>(1320487583u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            this.SetControlEnabled(this.PrintOptionButton2, true);
                            this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(3311266572u)), this.targetPath);
                            return;
                        }
                        // Any result other than Yes or No, such as Cancel, ends the click with no
                        // download and no launch.
                        if (answer != DialogResult.Yes)
                        {
                            this.SetControlEnabled(this.PrintOptionButton2, true);
                            return;
                        }
                        // After Yes, the old contents are removed recursively before the download,
                        // so files left from the earlier version cannot mix with the new ones.
                        this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(467444888u)), true);
                        this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(467444888u)));
                    }
                    else
                    {
                        this.SetControlEnabled(this.PrintOptionButton2, true);
                        this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(2842698865u)), this.targetPath);
                        return;
                    }
                }
                else
                {
                    // With no folder at all, it is created before anything is downloaded into the
                    // startup path.
                    this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(467444888u)));
                }
            }
            else
            {
                this.LoadConfig(Module.bz<string>(2853852264u));
                if (this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(4094885368u))))
                {
                    // This mirrors the 64-bit check. Here the up-to-date case is tested first, so
                    // the prompt sits in the final else branch.
                    if (!this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(716273327u), this.targetPath)))
                    {
                        this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(2842698865u)), true);
                        this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(2842698865u)));
                    }
                    else if (!this.NeedsUpdate(this.JoinThreeStrings(this.GetStartupPath(), Module.cb<string>(3793457734u), this.targetPath), this.sourceUrl))
                    {
                        this.SetControlEnabled(this.PrintOptionButton2, true);
                        this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(3311266572u)), this.targetPath);
                        return;
                    }
                    else
                    {
                        // Same three-way choice as the 64-bit branch: Yes continues to the
                        // download, No launches the existing copy, anything else cancels.
                        DialogResult answer = this.ShowMessageBox(this.JoinFourStrings(Module.bz<string>(3355341926u), this.GetNewLine(), this.GetNewLine(), Module.bx<string>(4069721320u)), Module.cb<string>(3571456281u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            this.SetControlEnabled(this.PrintOptionButton2, true);
                            this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(4094885368u)), this.targetPath);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            this.SetControlEnabled(this.PrintOptionButton2, true);
                            return;
                        }
                        this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3947000052u)), true);
                        this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3947000052u)));
                    }
                }
                else
                {
                    this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(4094885368u)));
                }
            }

            // DownloadFile is checked with sourceUrl before any WebClient is created. A false
            // result shows an error with extra options and re-enables the button without starting
            // a transfer.
            if (!this.DownloadFile(this.sourceUrl))
            {
                this.ShowMessageWithOptions(this.JoinFourStrings(Module.cb<string>(4142533662u), this.GetNewLine(), this.GetNewLine(), Module.cb<string>(320784548u)), Module.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.cc<string>(3801748476u));
                this.SetControlEnabled(this.PrintOptionButton2, true);
                return;
            }

            WebClient client;
            // Storing the client in the webClient field marks a download as active for the
            // HasWebClient guard. The completion handler and both catch blocks set the field back
            // to null.
            this.webClient = client = this.CreateWebClient();
            using (client)
            {
                // The handlers are attached before the async call starts, so no progress or
                // completion event can fire before they are in place.
                this.AddDownloadCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadFileCompleted));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressChanged));
                // The stopwatch is started right before the transfer. The progress handler divides
                // by its elapsed time to get a speed.
                this.StartStopwatch(this.stopwatch);
                // The file goes to a fixed name under the startup path. OnDownloadFileCompleted
                // later measures that same path against the reported total size.
                this.DownloadFileAsyncTo(this.webClient, this.CreateUri(this.sourceUrl), this.JoinPaths(this.GetStartupPath(), Module.bx<string>(1588559232u)));
            }
        }
        catch (Exception ex)
        {
            // Clearing the field on failure lets the next click pass the one-download guard.
            this.webClient = null;
            this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.SetControlEnabled(this.PrintOptionButton2, true);
        }
    }

    /// <summary>
    /// Refreshes the first flow's speed, bar, percent and size labels on each progress event. It
    /// also records the expected total size for the check at completion.
    /// </summary>
    private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is shown in KB/s as bytes received ÷ 1024 ÷ elapsed seconds. For example,
        // 2,097,152 bytes after 4 s gives 2048 ÷ 4 = 512. Near the start the elapsed time can be
        // tiny, and a zero time makes the double division give infinity rather than throw.
        this.speedLabel.Text = string.Format(Module.bx<string>(1873102082u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsed(this.stopwatch).TotalSeconds).ToString(Module.bx<string>(59296874u)));
        this.progressBar.Value = e.ProgressPercentage;
        this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.cc<string>(2782623254u);
        // Sizes are shown in MB by dividing twice by 1024, so 5,242,880 bytes appears as 5.
        // WebClient reports a total of -1 when the server sends no length.
        this.bytesLabel.Text = string.Format(Module.bx<string>(2947545843u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.cb<string>(556354636u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.cc<string>(4146828848u)));
        // Kept in a field because AsyncCompletedEventArgs carries no size, and the completion
        // handler needs this value to spot a short file.
        this.totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Ends a first-flow download in one of three ways. A cancel resets the UI, with a different
    /// message depending on whether the internet is reachable. A size mismatch retries, up to a
    /// limit. A complete file is handed to a background worker for extraction.
    /// </summary>
    private void OnDownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch is reset so the next download's speed figure starts from zero.
            this.ResetStopwatch(this.stopwatch);
            this.webClient = null;

            // A cancelled transfer is reported as offline or online based on IsInternetAvailable.
            // Both branches delete the partial file if it is there and put the labels back to
            // their idle text.
            if (this.IsCancelled(e) && !this.IsInternetAvailable())
            {
                this.ShowMessageBox(Module.cc<string>(1555670254u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(660578313u))))
                {
                    this.DeleteFile(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(1588559232u)));
                }
                this.SetProgressValue(this.progressBar, 0);
                this.SetControlText(this.bytesLabel, Module.cc<string>(1005658685u));
                this.SetControlText(this.speedLabel, Module.cb<string>(2527160718u));
                this.SetControlText(this.percentLabel, Module.cb<string>(244013389u));
                this.SetControlText(this.statusGroup, Module.ca<string>(2915983626u));
                this.SetControlEnabled(this.PrintOptionButton2, true);
            }
            else if (this.IsCancelled(e) && this.IsInternetAvailable())
            {
                // This is the online cancel case. It uses an information icon, while the offline
                // case uses an error icon.
                this.ShowMessageBox(Module.bz<string>(2006609045u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(660578313u))))
                {
                    this.DeleteFile(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(1588559232u)));
                }
                this.SetProgressValue(this.progressBar, 0);
                this.SetControlText(this.bytesLabel, Module.bx<string>(4005143116u));
                this.SetControlText(this.speedLabel, Module.bx<string>(2927891607u));
                this.SetControlText(this.percentLabel, Module.ca<string>(561648115u));
                this.SetControlText(this.statusGroup, Module.bx<string>(1352744979u));
                this.SetControlEnabled(this.PrintOptionButton2, true);
            }

            // This check is separate from the two above, so a cancelled download passes through
            // one cancel branch and skips both retry and extraction.
            if (!this.IsCancelled(e))
            {
                // The size is compared only when the total was known, that is, not -1. For
                // example, 9,000,000 bytes on disk against a reported 10,000,000 counts as
                // incomplete and takes the retry path.
                if (this.totalBytes >= 0 && this.GetFileSize(this.CreateFileInfo(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(1588559232u)))) != this.totalBytes)
                {
                    // Counter62 limits automatic retries. The values 0 and 1 each allow one more
                    // attempt, so a file can be tried three times. At 2 the user sees an error
                    // instead.
                    if (this.Counter62 < 2)
                    {
                        // The counter is not reset on the retry path, so it keeps counting across
                        // the repeated clicks until the error branch or a success.
                        this.Counter62++;
                        if (this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(4094885368u))))
                        {
                            this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(467444888u)), true);
                        }
                        // The folder is cleared and the click is simulated with the button
                        // enabled. It is then disabled again, so it stays off while the retried
                        // download runs.
                        this.SetControlText(this.statusGroup, Module.cc<string>(181457826u));
                        this.SetControlEnabled(this.PrintOptionButton2, true);
                        this.ClickButton(this.PrintOptionButton2);
                        this.SetControlEnabled(this.PrintOptionButton2, false);
                    }
                    else
                    {
                        // Out of retries. The error is shown and Counter62 goes back to 0, so the
                        // next manual click gets a fresh set of attempts.
                        this.ShowMessageBox(Module.bx<string>(3082317747u), Module.bx<string>(2590038124u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        this.Counter62 = 0;
                        this.SetProgressValue(this.progressBar, 0);
                        this.SetControlText(this.bytesLabel, Module.bz<string>(3368758243u));
                        this.SetControlText(this.speedLabel, Module.cb<string>(2527160718u));
                        this.SetControlText(this.percentLabel, Module.cc<string>(3525926197u));
                        this.SetControlText(this.statusGroup, Module.ca<string>(2915983626u));
                        this.SetControlEnabled(this.PrintOptionButton2, true);
                    }
                }
                else
                {
                    // On a complete file, extraction runs on a BackgroundWorker:
                    // HandlerCache.Instance.ExtractThirdArchive does the work and
                    // OnCleanupCompleted5 handles completion. This keeps the form responsive while
                    // it runs.
                    this.SetControlText(this.statusGroup, Module.bx<string>(790235077u));
                    BackgroundWorker worker = this.CreateWorker();
                    this.AddDoWorkHandler(worker, new DoWorkEventHandler(HandlerCache.Instance.ExtractThirdArchive));
                    this.AddCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnCleanupCompleted5));
                    this.StartWorker(worker);
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.SetControlEnabled(this.PrintOptionButton2, true);
        }
    }

    /// <summary>
    /// Opens the matching prerequisite: a bundled file under the startup path on legacy Windows, or
    /// one of two targets depending on whether HasDotNetFramework reports the framework present.
    /// </summary>
    private void OpenPrerequisite_Click(object sender, EventArgs e)
    {
        try
        {
            if (this.IsLegacyWindows())
            {
                this.StartProcessPath(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(3346209480u)));
            }
            else if (!this.HasDotNetFramework())
            {
                this.StartProcessPath(Module.ca<string>(452784670u));
            }
            else
            {
                this.StartProcessPath(Module.ca<string>(3369832662u));
            }
        }
        catch (Exception ex)
        {
            this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Each of these three handlers loads its own settings key and then opens sourceUrl. LoadConfig
    /// must come first, because it sets the URL that StartProcessPath receives.
    /// </summary>
    private void OpenDownloadPage1_Click(object sender, EventArgs e)
    {
        try
        {
            this.LoadConfig(Module.ca<string>(1911308666u));
            this.StartProcessPath(this.sourceUrl);
        }
        catch (Exception ex)
        {
            this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OpenDownloadPage2_Click(object sender, EventArgs e)
    {
        try
        {
            this.LoadConfig(Module.bx<string>(106031709u));
            this.StartProcessPath(this.sourceUrl);
        }
        catch (Exception ex)
        {
            this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OpenDownloadPage3_Click(object sender, EventArgs e)
    {
        try
        {
            this.LoadConfig(Module.ca<string>(2151212857u));
            this.StartProcessPath(this.sourceUrl);
        }
        catch (Exception ex)
        {
            this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    /// <summary>
    /// Second download flow. If the folder already holds the target file, it runs that file and
    /// ticks CpuOptionCheckBox12, with no update check. Otherwise it clears or creates the folder
    /// and downloads the target file directly, with no separate archive step.
    /// </summary>
    private void SecondDownloadButton_Click(object sender, EventArgs e)
    {
        try
        {
            // Shares the webClient field with the first flow, so neither flow can start while the
            // other is downloading.
            if (this.HasWebClient())
            {
                this.ShowMessageBox(Module.cb<string>(3731355809u), Module.ca<string>(2153864061u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // CpuActionButton1 plays the role PrintOptionButton2 plays in the first flow. It is
            // turned off here and back on at every exit path shown.
            this.SetControlEnabled(this.CpuActionButton1, false);
            this.LoadConfig(Module.bx<string>(1436017117u));
            if (this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(2507653130u))))
            {
                // An existing file is treated as ready and launched straight away. Only a missing
                // file leads to the folder being wiped and a new download.
                if (this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.cc<string>(3848728116u), this.targetPath)))
                {
                    this.SetControlEnabled(this.CpuActionButton1, true);
                    this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(2618625881u)), this.targetPath);
                    this.SetChecked(this.CpuOptionCheckBox12, true);
                    return;
                }
                this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3775486703u)), true);
                this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(2507653130u)));
            }
            else
            {
                this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(920231199u)));
            }

            // Same DownloadFile check as the first flow. On false it restores the button and skips
            // creating a client.
            if (!this.DownloadFile(this.sourceUrl))
            {
                this.ShowMessageWithOptions(this.JoinFourStrings(Module.cb<string>(4142533662u), this.GetNewLine(), this.GetNewLine(), Module.bx<string>(854813281u)), Module.cc<string>(457911901u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.cc<string>(2482257737u));
                this.SetControlEnabled(this.CpuActionButton1, true);
                return;
            }

            // The button text changes while the transfer runs. The catch block restores its idle
            // text along with its enabled state.
            this.SetControlText(this.CpuActionButton1, Module.ca<string>(2070608165u));
            WebClient client;
            this.webClient = client = this.CreateWebClient();
            using (client)
            {
                this.AddDownloadCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadFileCompleted6));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnSecondDownloadProgressChanged));
                this.StartStopwatch(this.stopwatch);
                // Unlike the first flow, the download goes straight to the folder-plus-targetPath
                // location. That is the same path the FileExists check tests on later clicks.
                this.DownloadFileAsyncTo(this.webClient, this.CreateUri(this.sourceUrl), this.JoinThreeStrings(this.GetStartupPath(), Module.ca<string>(1979675004u), this.targetPath));
            }
        }
        catch (Exception ex)
        {
            // Clears the active-download marker and restores the button's state and text so the
            // user can try again.
            this.webClient = null;
            this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.SetControlEnabled(this.CpuActionButton1, true);
            this.SetControlText(this.CpuActionButton1, Module.bz<string>(2504272304u));
        }
    }

    /// <summary>
    /// Same speed and size math as OnDownloadProgressChanged, written to the second set of labels.
    /// It does not store totalBytes, because OnDownloadFileCompleted6 handles this flow's
    /// completion.
    /// </summary>
    private void OnSecondDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.cb<string>(2025519879u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsed(this.stopwatch).TotalSeconds).ToString(Module.bz<string>(1515716921u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.cb<string>(1807859226u);
        this.sizeLabel.Text = string.Format(Module.cb<string>(709896954u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bx<string>(815504809u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.ca<string>(2747524224u)));
    }
}
