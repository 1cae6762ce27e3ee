/*
 * Downloads a file from sourceUrl into a folder under the application's startup path with a
 * WebClient, shows its progress and then checks the result. The two click handlers share one flow:
 * refuse while a client already exists, disable their own button, load a config XML, prepare the
 * target folder (and offer to reuse a file already there), then start an asynchronous download
 * timed by the shared stopwatch. The progress handlers write speed, sizes and percentage to the
 * same labels and keep totalBytes, which the completion handler compares with the file length on
 * disk. When isBusy is set, failures are appended to logText and another button is clicked instead
 * of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Starts the download for AboutButton: it picks a config by OS bitness, prepares the folder
    /// and hands completion to OnDownloadCompleted4. AboutButton stays disabled while the download
    /// runs, and every early exit re-enables it.
    /// </summary>
    private void OnDownloadClick(object sender, EventArgs e)
    {
        DialogResult choice;
        DialogResult answer;
        try
        {
            // A live client means a download is already running, so a second click only warns and
            // changes nothing.
            if (this.HasWebClient())
            {
                this.ShowMessageWithDefaultButton(Module.bt<string>(1963726378u), Module.bs<string>(539719851u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            this.SetControlEnabled(this.AboutButton, false);
            // The 64-bit and 32-bit branches differ only in which config XML and folder strings
            // they use.
            if (this.Is64BitOperatingSystem())
            {
                this.LoadConfigXml(Module.bt<string>(3916926702u));
                // A missing folder is simply created; only an existing folder can hold a previous
                // copy of targetPath worth asking about.
                if (!this.DirectoryExists(this.ConcatText(this.GetStartupPath(), Module.bu<string>(36455830u))))
                {
                    this.CreateDirectory(this.ConcatText(this.GetStartupPath(), Module.bs<string>(2194598693u)));
                }
                else if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bt<string>(2307284108u), this.targetPath)))
                {
                    // Yes deletes and recreates the folder for a fresh download, No launches the
                    // copy already on disk, and Cancel (or closing the box) just re-enables the
                    // button.
                    choice = this.ShowMessageWithDefaultButton(Module.bs<string>(2386904440u), Module.bu<string>(2366237303u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (choice == DialogResult.No)
                    {
                        this.SetControlEnabled(this.AboutButton, true);
                        this.LaunchProcess(this.ConcatText(this.GetStartupPath(), Module.bs<string>(2194598693u)), this.targetPath);
                        return;
                    }
                    if (choice != DialogResult.Yes)
                    {
                        this.SetControlEnabled(this.AboutButton, true);
                        return;
                    }
                    // The recursive delete removes everything in the folder, not only the old
                    // target file, before the download writes into it again.
                    this.DeleteDirectory(this.ConcatText(this.GetStartupPath(), Module.bw<string>(992554609u)), true);
                    this.CreateDirectory(this.ConcatText(this.GetStartupPath(), Module.bs<string>(2194598693u)));
                }
            }
            else
            {
                this.LoadConfigXml(Module.bu<string>(3193810698u));
                if (!this.DirectoryExists(this.ConcatText(this.GetStartupPath(), Module.bv<string>(3002143624u))))
                {
                    this.CreateDirectory(this.ConcatText(this.GetStartupPath(), Module.bv<string>(3002143624u)));
                }
                else if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bu<string>(2752745692u), this.targetPath)))
                {
                    answer = this.ShowMessageWithDefaultButton(Module.bu<string>(4084714389u), Module.bt<string>(2603496073u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        this.SetControlEnabled(this.AboutButton, true);
                        this.LaunchProcess(this.ConcatText(this.GetStartupPath(), Module.bu<string>(36455830u)), this.targetPath);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        this.SetControlEnabled(this.AboutButton, true);
                        return;
                    }
                    this.DeleteDirectory(this.ConcatText(this.GetStartupPath(), Module.bw<string>(992554609u)), true);
                    this.CreateDirectory(this.ConcatText(this.GetStartupPath(), Module.bv<string>(3002143624u)));
                }
            }
            // When DownloadFile returns false, the asynchronous download below is never started.
            if (!this.DownloadFile(this.sourceUrl))
            {
                // In interactive mode the user sees an error box; in busy mode the failure is
                // logged and AboutOkButton is clicked so the next step can go on without a prompt.
                if (!this.isBusy)
                {
                    this.ShowMessageWithOptions(this.ConcatFourStrings(Module.bv<string>(1122876028u), this.GetNewLine(), this.GetNewLine(), Module.bw<string>(35105312u)), Module.bw<string>(3739836821u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bs<string>(1323632743u));
                    this.SetControlEnabled(this.AboutButton, true);
                    return;
                }
                this.SetControlEnabled(this.AboutButton, true);
                this.logText = this.ConcatThreeStrings(this.logText, Module.bt<string>(2750957657u), this.GetNewLine());
                this.ClickButton(this.AboutOkButton);
                return;
            }
            // The client is stored in webClient, so HasWebClient can see that a download is under
            // way.
            this.webClient = this.CreateWebClient();
            WebClient client = this.webClient;
            try
            {
                // Both handlers are attached before DownloadFileAsync so that no progress or
                // completion event is missed.
                this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted4));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.UpdateDownloadProgress));
                this.DownloadFileAsync(this.webClient, this.CreateUri(this.sourceUrl), this.ConcatThreeStrings(this.GetStartupPath(), Module.bt<string>(2307284108u), this.fileName));
                // The stopwatch starts just after the request is issued; the progress handlers
                // divide by its elapsed seconds to get the speed.
                this.StartStopwatch(this.stopwatch);
            }
            finally
            {
                if (client != null)
                {
                    this.DisposeObject(client);
                }
            }
        }
        catch (Exception exception)
        {
            // Clearing webClient on failure lets the next click start again instead of being
            // refused as busy.
            this.webClient = null;
            if (!this.isBusy)
            {
                this.ShowMessage(this.GetExceptionMessage(exception));
            }
            else
            {
                this.SetControlEnabled(this.AboutButton, true);
                this.logText = this.ConcatThreeStrings(this.logText, Module.bv<string>(1561524409u), this.GetNewLine());
                this.ClickButton(this.AboutOkButton);
            }
            // The button is re-enabled in both modes, so a failed start never leaves it disabled.
            this.SetControlEnabled(this.AboutButton, true);
        }
    }

    /// <summary>
    /// Progress handler for the AboutButton download, raised by the WebClient each time more data
    /// has arrived.
    /// </summary>
    private void UpdateDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed in KB/s is bytes received / 1024 / elapsed seconds; for example, 2,097,152 bytes
        // after 4 s gives 2048 / 4 = 512.
        this.speedLabel2.Text = string.Format(Module.bu<string>(3213417402u), (this.GetBytesReceived(e) / 1024d / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bs<string>(1934975668u)));
        Label label = this.bytesLabel2;
        // Sizes are shown in MB, so 5,242,880 bytes / 1024 / 1024 = 5.
        object[] bytesReceived = new object[] { (e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(3875014911u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bt<string>(421087313u)) };
        label.Text = string.Format(Module.bt<string>(3820946375u), bytesReceived);
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bs<string>(2527899218u);
        this.progressBar2.Value = e.ProgressPercentage;
        // The last reported total is kept so that the completion handler can check the downloaded
        // file size against it.
        this.totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the AboutButton download: it handles cancellation, checks the file
    /// size and retries the download at most twice, then starts the background step.
    /// </summary>
    private void OnDownloadCompleted4(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // webClient is cleared first, so HasWebClient no longer blocks a new click whatever
            // branch follows.
            this.ResetStopwatch(this.stopwatch);
            this.webClient = null;
            // On cancellation the message shown depends on whether the internet is reachable; in
            // both cases the partial file is deleted and the progress display is reset.
            if (this.IsCancelled(e))
            {
                if (!this.IsInternetAvailable())
                {
                    this.ShowMessage(Module.bw<string>(1770887436u));
                    if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(984146114u), this.fileName)))
                    {
                        this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bt<string>(2307284108u), this.fileName));
                    }
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.bytesLabel2, Module.bs<string>(2743228669u));
                    this.SetControlText(this.speedLabel2, Module.bu<string>(3038667837u));
                    this.SetControlText(this.percentLabel2, Module.bv<string>(3087092840u));
                    this.SetControlText(this.messageLabel, "");
                }
                else
                {
                    this.ShowMessage(Module.bv<string>(982771238u));
                    if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(1814154099u), this.fileName)))
                    {
                        this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(984146114u), this.fileName));
                    }
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.bytesLabel2, Module.bu<string>(542910478u));
                    this.SetControlText(this.speedLabel2, Module.bu<string>(3038667837u));
                    this.SetControlText(this.percentLabel2, Module.bs<string>(4265007045u));
                    this.SetControlText(this.messageLabel, "");
                }
                // In busy mode the shared run state is also reset, because this download will not
                // go on to the next stage.
                if (this.isBusy)
                {
                    this.ResetRecordingState();
                }
                this.SetControlEnabled(this.AboutButton, true);
                return;
            }
            // A file whose size differs from the last TotalBytesToReceive is treated as
            // incomplete.
            if (this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.bw<string>(1718632759u), this.fileName))) != this.totalBytes)
            {
                // ColorBlue counts retries: starting from 0, mismatches at 0 and 1 each retry the
                // download, and the third mismatch fails and sets the count back to 0.
                if (this.ColorBlue < 2)
                {
                    this.ColorBlue++;
                    if (this.DirectoryExists(this.ConcatText(this.GetStartupPath(), Module.bu<string>(36455830u))))
                    {
                        this.DeleteDirectory(this.ConcatText(this.GetStartupPath(), Module.bv<string>(3002143624u)), true);
                    }
                    this.SetControlText(this.messageLabel, Module.bs<string>(72222199u));
                    // The button is enabled only for the programmatic click that restarts the
                    // download, then disabled again while that new attempt runs.
                    this.SetControlEnabled(this.AboutButton, true);
                    this.ClickButton(this.AboutButton);
                    this.SetControlEnabled(this.AboutButton, false);
                }
                else
                {
                    if (this.isBusy)
                    {
                        this.SetControlEnabled(this.AboutButton, true);
                        this.logText = this.ConcatThreeStrings(this.logText, Module.bw<string>(4106152274u), this.GetNewLine());
                        this.ClickButton(this.AboutOkButton);
                    }
                    else
                    {
                        this.ShowMessageWithDefaultButton(Module.bt<string>(3204460088u), Module.bv<string>(4036657852u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    // After the final failure the counter and the whole progress display are
                    // reset, so the next manual attempt starts clean.
                    this.ColorBlue = 0;
                    this.SetProgressValue(this.progressBar2, 0);
                    this.SetControlText(this.bytesLabel2, Module.bs<string>(2743228669u));
                    this.SetControlText(this.speedLabel2, Module.bs<string>(3939600832u));
                    this.SetControlText(this.percentLabel2, Module.bw<string>(4170348049u));
                    this.SetControlText(this.messageLabel, "");
                    this.SetControlEnabled(this.AboutButton, true);
                }
            }
            else
            {
                // A complete file is passed to a BackgroundWorker, so CompressArchiveEntries runs
                // off the UI thread and OnCompressCompleted takes over when it ends.
                this.SetControlText(this.statusLabel, Module.bv<string>(1560149533u));
                BackgroundWorker backgroundWorker = this.CreateBackgroundWorker();
                this.AddDoWorkHandler(backgroundWorker, new DoWorkEventHandler(this.CompressArchiveEntries));
                this.AddRunWorkerCompletedHandler(backgroundWorker, new RunWorkerCompletedEventHandler(this.OnCompressCompleted));
                this.RunWorkerAsync(backgroundWorker);
            }
        }
        catch (Exception exception)
        {
            this.webClient = null;
            if (!this.isBusy)
            {
                this.ShowMessage(this.GetExceptionMessage(exception));
            }
            else
            {
                this.SetControlEnabled(this.AboutButton, true);
                this.logText = this.ConcatThreeStrings(this.logText, Module.bw<string>(4106152274u), this.GetNewLine());
                this.ClickButton(this.AboutOkButton);
            }
            this.SetControlEnabled(this.AboutButton, true);
        }
    }

    /// <summary>
    /// Same download flow as OnDownloadClick, driven by AboutOkButton, with a single config
    /// regardless of bitness. Completion goes to OnPrepareCompleted and progress to
    /// UpdateDownloadDetails.
    /// </summary>
    private void OnRetryClick(object sender, EventArgs e)
    {
        DialogResult choice;
        try
        {
            // Because webClient is shared, a download started by either button blocks this one
            // too.
            if (this.HasWebClient())
            {
                this.ShowMessageWithDefaultButton(Module.bu<string>(3353217054u), Module.bt<string>(4287903332u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            this.SetControlEnabled(this.AboutOkButton, false);
            this.LoadConfigXml(Module.bv<string>(585069048u));
            if (!this.DirectoryExists(this.ConcatText(this.GetStartupPath(), Module.bu<string>(743836277u))))
            {
                this.CreateDirectory(this.ConcatText(this.GetStartupPath(), Module.bu<string>(743836277u)));
            }
            else if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bu<string>(3785508381u), this.targetPath)))
            {
                // Yes deletes and recreates the folder, No launches the existing copy, and any
                // other answer only re-enables AboutOkButton.
                choice = this.ShowMessageWithDefaultButton(Module.bw<string>(1056750384u), Module.bu<string>(2366237303u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (choice == DialogResult.No)
                {
                    this.SetControlEnabled(this.AboutOkButton, true);
                    this.LaunchProcess(this.ConcatText(this.GetStartupPath(), Module.bt<string>(434541839u)), this.targetPath);
                    return;
                }
                if (choice != DialogResult.Yes)
                {
                    this.SetControlEnabled(this.AboutOkButton, true);
                    return;
                }
                this.DeleteDirectory(this.ConcatText(this.GetStartupPath(), Module.bs<string>(3931706520u)), true);
                this.CreateDirectory(this.ConcatText(this.GetStartupPath(), Module.bu<string>(743836277u)));
            }
            // In busy mode a failure is logged and AboutLinkButton is clicked, so an unattended
            // run moves on to its next step.
            if (!this.DownloadFile(this.sourceUrl))
            {
                if (!this.isBusy)
                {
                    this.ShowMessageWithOptions(this.ConcatFourStrings(Module.bw<string>(428895189u), this.GetNewLine(), this.GetNewLine(), Module.bt<string>(1347240091u)), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bu<string>(1115001457u));
                    this.SetControlEnabled(this.AboutOkButton, true);
                    return;
                }
                this.SetControlEnabled(this.AboutOkButton, true);
                this.logText = this.ConcatThreeStrings(this.logText, Module.bv<string>(1361985876u), this.GetNewLine());
                this.ClickButton(this.AboutLinkButton);
                return;
            }
            // The same webClient field is reused, so at most one download from either handler is
            // tracked at a time.
            this.webClient = this.CreateWebClient();
            WebClient client = this.webClient;
            try
            {
                this.AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnPrepareCompleted));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.UpdateDownloadDetails));
                // The file is written under the startup path with the same fileName that the
                // completion checks use.
                this.DownloadFileAsync(this.webClient, this.CreateUri(this.sourceUrl), this.ConcatThreeStrings(this.GetStartupPath(), Module.bu<string>(3796341406u), this.fileName));
                this.StartStopwatch(this.stopwatch);
            }
            finally
            {
                if (client != null)
                {
                    this.DisposeObject(client);
                }
            }
        }
        catch (Exception exception)
        {
            // Clearing webClient lets either button start a download again after this error.
            this.webClient = null;
            if (!this.isBusy)
            {
                this.ShowMessage(this.GetExceptionMessage(exception));
            }
            else
            {
                this.SetControlEnabled(this.AboutOkButton, true);
                this.logText = this.ConcatThreeStrings(this.logText, Module.bt<string>(3210153478u), this.GetNewLine());
                this.ClickButton(this.AboutLinkButton);
            }
            this.SetControlEnabled(this.AboutOkButton, true);
        }
    }

    /// <summary>
    /// Progress handler for the AboutOkButton download; it computes the same values as
    /// UpdateDownloadProgress but formats them with its own strings.
    /// </summary>
    private void UpdateDownloadDetails(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed uses the same KB/s formula: bytes / 1024 divided by elapsed seconds.
        this.speedLabel2.Text = string.Format(Module.bu<string>(3213417402u), (this.GetBytesReceived(e) / 1024d / this.GetElapsedTime(this.stopwatch).TotalSeconds).ToString(Module.bw<string>(4173042220u)));
        Label label = this.bytesLabel2;
        object[] bytesReceived = new object[] { (e.BytesReceived / 1024d / 1024d).ToString(Module.bw<string>(2619968794u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bu<string>(3875014911u)) };
        label.Text = string.Format(Module.bw<string>(1893890644u), bytesReceived);
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bt<string>(1135621673u);
        this.progressBar2.Value = e.ProgressPercentage;
        // Stores the expected total for the size check made when the download completes.
        this.totalBytes = e.TotalBytesToReceive;
    }
}
