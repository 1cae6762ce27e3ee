/*
 * Downloads, unpacks and launches a helper tool kept in a folder under the startup path, and
 * reports progress on the form. OnCancelButton14Click checks whether a copy already exists and
 * whether a web page names a newer version, then either launches the local copy or starts an
 * asynchronous file download using the link it finds on that page.
 * OnCancelButton14DownloadProgress updates the progressBar2 labels and stores the expected size in
 * totalBytes. OnStartButton11DownloadCompleted compares the saved file's length with totalBytes
 * before unzipping on a BackgroundWorker, and retries a short file up to twice. The shared
 * webClient field doubles as the "download running" flag, and isBusy replaces dialogs with logText
 * entries and simulated button clicks.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// Runs when the startButton11 download ends, whether it finished, was cancelled or failed, and
    /// chooses between unzipping, retrying and giving up.
    /// </summary>
    private void OnStartButton11DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Resets the stopwatch so the next download's speed is measured from zero.
            ResetStopwatch(downloadStopwatch);
            // Clearing webClient lets HasWebClient report idle, so later clicks are not rejected
            // as "download already running".
            this.webClient = null;

            // A cancelled download shows one of two messages, depending on whether the internet is
            // reachable. Both branches then remove the file at the startup path if present, reset
            // the progress display and re-enable startButton11.
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessageBoxWithDefault(Module.bq<string>(454543467u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(JoinStrings(GetStartupPath(), Module.bq<string>(1273639618u))))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bm<string>(3991228258u)));
                    }

                    SetProgressValue(this.progressBar2, 0);
                    SetControlText(this.bytesLabel2, Module.bp<string>(1182964755u));
                    SetControlText(this.speedLabel2, Module.bm<string>(3354273200u));
                    SetControlText(this.percentLabel2, Module.bq<string>(1390021869u));
                    SetControlText(this.messageLabel, "");
                    // ResetInterface runs only when isBusy is set; otherwise the labels reset
                    // above are enough.
                    if (this.isBusy)
                    {
                        ResetInterface();
                    }

                    SetEnabled(this.startButton11, true);
                }
                else if (IsInternetAvailable())
                {
                    ShowMessageBoxWithDefault(Module.bo<string>(1049055031u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(JoinStrings(GetStartupPath(), Module.bn<string>(502124183u))))
                    {
                        DeleteFile(JoinStrings(GetStartupPath(), Module.bn<string>(502124183u)));
                    }

                    SetProgressValue(this.progressBar2, 0);
                    SetControlText(this.bytesLabel2, Module.bo<string>(1242992748u));
                    SetControlText(this.speedLabel2, Module.bn<string>(3275398497u));
                    SetControlText(this.percentLabel2, Module.bm<string>(521238993u));
                    SetControlText(this.messageLabel, "");
                    if (this.isBusy)
                    {
                        ResetInterface();
                    }

                    SetEnabled(this.startButton11, true);
                }
            }
            else if (GetFileLength(CreateFileInfo(JoinStrings(GetStartupPath(), Module.bo<string>(1620498626u)))) == this.totalBytes)
            {
                // A file whose length equals the totalBytes last reported by a progress event
                // counts as complete. The retry count is cleared, and the archive is unzipped on a
                // worker thread, with OnVerifyCompleted running afterwards.
                this.startButton11Retries = 0;
                if (!this.isBusy)
                {
                    SetControlText(this.statusLabel5, Module.bn<string>(2302606423u));
                }

                BackgroundWorker worker = CreateBackgroundWorker();
                // The DoWork delegate is created once and kept in HandlerCache, so every run
                // reuses the same handler instance.
                AddDoWorkHandler(worker, HandlerCache.CachedUnzipStartButton11Archive ?? (HandlerCache.CachedUnzipStartButton11Archive = new DoWorkEventHandler(HandlerCache.Instance.UnzipStartButton11Archive)));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnVerifyCompleted));
                StartWorkerAsync(worker);
            }
            else if (this.startButton11Retries < 2)
            {
                // startButton11Retries allows two retries, three attempts in all. Short file,
                // retries 0 to 1; short again, 1 to 2; a third short file fails the `< 2` test and
                // falls to the give-up branch.
                this.startButton11Retries++;
                // The leftover directory is removed so the repeated attempt starts from an empty
                // state.
                if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bo<string>(97334412u))))
                {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(3346782908u)), true);
                }

                SetControlText(this.messageLabel, Module.bo<string>(1232623192u));
                // The button is enabled before the simulated click so the click is not ignored.
                SetEnabled(this.startButton11, true);
                PerformButtonClick(this.startButton11);
                // If the repeated click created a web client, a new download is running, so the
                // button is disabled again.
                if (HasWebClient())
                {
                    SetEnabled(this.startButton11, false);
                }
            }
            else
            {
                if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bq<string>(2878168580u))))
                {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(3304583091u)), true);
                }

                // With isBusy set, no dialog appears; the failure goes into logText and
                // cancelButton14 is clicked instead.
                if (this.isBusy)
                {
                    SetEnabled(this.startButton11, true);
                    SetControlText(this.messageLabel, "");
                    this.logText = JoinThreeStrings(this.logText, Module.bm<string>(62462697u), GetNewLine());
                    PerformButtonClick(this.cancelButton14);
                }
                else
                {
                    ShowMessageBoxWithDefault(Module.bp<string>(3479073659u), Module.bq<string>(3767289064u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }

                // Giving up resets the retry count, so a later manual start gets three attempts
                // again.
                this.startButton11Retries = 0;
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bm<string>(2440205788u));
                SetControlText(this.speedLabel2, Module.bp<string>(2562673335u));
                SetControlText(this.percentLabel2, Module.bq<string>(1390021869u));
                SetControlText(this.messageLabel, "");
                SetEnabled(this.startButton11, true);
            }
        }
        catch (Exception ex)
        {
            // Any exception also clears webClient so the form does not stay locked in the
            // "downloading" state.
            this.webClient = null;
            if (!this.isBusy)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.startButton11Retries = 0;
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.bytesLabel2, Module.bp<string>(1182964755u));
                SetControlText(this.speedLabel2, Module.bm<string>(3354273200u));
            }
            else
            {
                this.logText = JoinThreeStrings(this.logText, GetExceptionMessage(ex), GetNewLine());
                PerformButtonClick(this.cancelButton14);
            }

            SetControlText(this.percentLabel2, Module.bo<string>(2442420873u));
            SetControlText(this.messageLabel, "");
            SetEnabled(this.startButton11, true);
        }
    }

    private void OnCancelButton14Click(object sender, EventArgs e)
    {
        // Unless messageLabel already shows one particular text, an interactive user must confirm;
        // Cancel is the default button and aborts.
        if (StringNotEquals(GetControlText(this.messageLabel), Module.bm<string>(2168841136u)))
        {
            if (!this.isBusy && ShowMessageBoxWithDefault(Module.bq<string>(891214904u), Module.bm<string>(3872269106u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
            {
                SetEnabled(this.cancelButton14, true);
                return;
            }
        }

        try
        {
            // A non-null webClient means a version check or download is in progress, so a second
            // one is refused.
            if (HasWebClient())
            {
                ShowMessageBoxWithDefault(Module.bo<string>(4022260131u), Module.bm<string>(2888617941u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            LoadSetting(Module.bo<string>(3923704536u));
            // In isBusy mode, this saved setting value skips this tool and moves on by clicking
            // cancelButton3.
            if (this.isBusy && StringEquals(settingValue, Module.bp<string>(1639219132u)))
            {
                PerformButtonClick(this.cancelButton3);
                return;
            }

            SetEnabled(this.cancelButton14, false);
            ReadConfig(Module.bn<string>(2887313545u));

            // The tool folder is created if missing. If it exists but lacks the executable named
            // by fileName, it is wiped and recreated. Only a folder that holds the executable gets
            // the version check.
            if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bm<string>(763865135u))))
            {
                CreateDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(3638504588u)));
            }
            else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bp<string>(3086794723u), fileName)))
            {
                DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(1736485751u)), true);
                CreateDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(763865135u)));
            }
            else
            {
                // isOutdated stays false when offline or when the version pattern does not match,
                // so the existing copy is launched.
                bool isOutdated = false;
                if (IsInternetAvailable())
                {
                    WebClient versionClient;
                    // Storing the client in webClient during the check makes HasWebClient block
                    // re-entry. A throw here skips the reset after the finally, so the catch below
                    // clears the field.
                    this.webClient = versionClient = CreateWebClient();
                    try
                    {
                        string page = DownloadString(this.webClient, downloadUrl);
                        Match versionMatch = MatchRegex(CreateRegex(Module.bp<string>(1303616493u)), page);
                        if (IsSuccess(versionMatch))
                        {
                            // Match.ToString returns the matched text, which is passed as the
                            // latest version.
                            string latestVersion = ObjectToString(versionMatch);
                            isOutdated = IsFileOutdated(JoinThreeStrings(GetStartupPath(), Module.bp<string>(3086794723u), fileName), latestVersion);
                        }
                    }
                    finally
                    {
                        if (versionClient != null)
                        {
                            DisposeObject(versionClient);
                        }
                    }

                    this.webClient = null;
                }

                // An up-to-date copy is launched directly, or, when isBusy, skipped via
                // cancelButton3.
                if (!isOutdated)
                {
                    SetEnabled(this.cancelButton14, true);
                    if (this.isBusy)
                    {
                        PerformButtonClick(this.cancelButton3);
                    }
                    else
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(1736485751u)), fileName);
                    }

                    return;
                }

                if (this.isBusy)
                {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2129934066u)), true);
                    CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(1736485751u)));
                }
                else
                {
                    // Yes wipes the folder and downloads, No launches the current copy, and Cancel
                    // or closing the dialog just re-enables the button.
                    DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bm<string>(2247046442u), GetNewLine(), GetNewLine(), Module.bp<string>(3718998190u)), Module.bq<string>(3315610775u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetEnabled(this.cancelButton14, true);
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(1736485751u)), fileName);
                        return;
                    }

                    if (answer != DialogResult.Yes)
                    {
                        SetEnabled(this.cancelButton14, true);
                        return;
                    }

                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(1736485751u)), true);
                    CreateDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2129934066u)));
                }
            }

            // When DownloadFile reports false, nothing is fetched: busy mode logs and moves to
            // cancelButton3, and interactive mode shows an error dialog.
            if (!DownloadFile(downloadUrl))
            {
                if (this.isBusy)
                {
                    SetEnabled(this.cancelButton14, true);
                    this.logText = JoinThreeStrings(this.logText, Module.bm<string>(3049033665u), GetNewLine());
                    PerformButtonClick(this.cancelButton3);
                }
                else
                {
                    ShowMessageBoxExtended(JoinFourStrings(Module.bp<string>(1841845639u), GetNewLine(), GetNewLine(), Module.bp<string>(2118014091u)), Module.bn<string>(1681154561u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bm<string>(397663400u));
                    SetEnabled(this.cancelButton14, true);
                }

                return;
            }

            WebClient downloadClient;
            this.webClient = downloadClient = CreateWebClient();
            try
            {
                string page = DownloadString(this.webClient, downloadUrl);
                // The page is fetched again and a second pattern extracts the actual file link.
                Match linkMatch = MatchRegex(CreateRegex(Module.bm<string>(2262546958u)), page);
                if (IsSuccess(linkMatch))
                {
                    string downloadLink = ObjectToString(linkMatch);
                    // Both handlers are attached before the download starts so no progress or
                    // completion event is missed.
                    AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(OnCancelButton14DownloadCompleted));
                    AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(OnCancelButton14DownloadProgress));
                    // The stopwatch starts just before the download so the speed shown is averaged
                    // from the start of the transfer.
                    StartStopwatch(downloadStopwatch);
                    StartDownloadFile(this.webClient, CreateUri(downloadLink), JoinStrings(GetStartupPath(), Module.bn<string>(3375859327u)));
                }
                else
                {
                    // With no link found, webClient is cleared so the next click is not refused at
                    // the check above.
                    this.webClient = null;
                    SetEnabled(this.cancelButton14, true);
                }
            }
            finally
            {
                if (downloadClient != null)
                {
                    DisposeObject(downloadClient);
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            if (this.isBusy)
            {
                SetEnabled(this.cancelButton14, true);
                this.logText = JoinThreeStrings(this.logText, Module.bp<string>(1284238220u), GetNewLine());
                PerformButtonClick(this.cancelButton3);
            }
            else
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }

            SetEnabled(this.cancelButton14, true);
        }
    }

    /// <summary>
    /// Updates progressBar2's labels during the download and records the expected size for the
    /// completion check.
    /// </summary>
    private void OnCancelButton14DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // The speed is an average: bytes received / 1024 / elapsed seconds. Example: 2,097,152
        // bytes after 4 s gives 2048 / 4 = 512.
        speedLabel2.Text = string.Format(Module.bq<string>(4141824973u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bq<string>(564193050u)));

        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3286988182u);
        // Both sizes are converted from bytes to megabytes by dividing by 1024 twice; 5,242,880
        // bytes becomes 5.
        bytesLabel2.Text = string.Format(Module.bm<string>(3811306906u), ((e.BytesReceived / 1024d) / 1024d).ToString(Module.bq<string>(399911365u)), ((e.TotalBytesToReceive / 1024d) / 1024d).ToString(Module.bp<string>(3987058660u)));

        // Each event overwrites totalBytes, so the completion check compares against the size from
        // the last progress event.
        this.totalBytes = e.TotalBytesToReceive;
    }
}
