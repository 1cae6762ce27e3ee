/*
 * Runs one tool download in the repair form. OnSleepButtonClick decides whether files already
 * under the startup path can be reused or a fresh download is needed, and either asks the user or
 * acts silently. It then starts an asynchronous WebClient download, whose progress handler updates
 * the speed, percent and size labels and records totalBytes. OnToolDownloadCompleted compares a
 * saved file's length with that recorded total and re-clicks LatencyTestButton up to two times
 * before giving up. The isBusy flag switches every outcome from dialogs to appending to logText
 * and clicking SleepButton or StartButton, so a chain of steps keeps going without the user.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using System.Management;
using System.Security.Cryptography;
using Ionic.Zip;
using System.Management.Instrumentation;
using System.Drawing.Text;
using System.Runtime.ConstrainedExecution;
using System.Xml.XPath;
using System.Runtime.Remoting.Messaging;
using System.CodeDom;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Handles the end of a download whose target is fileName2 under the startup path. The client
    /// reference, timer, progress bar and button are reset first, so the branches below, including
    /// the early returns, leave the form ready for another attempt.
    /// </summary>
    private void OnToolDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.webClient = null;
            ResetStopwatch(this.downloadTimer);
            SetProgressValue(this.progressBar2, 0);
            SetControlEnabled(this.LatencyTestButton, true);
            // A cancelled download can leave a partial file, so both branches below delete it.
            // They differ only in the message and icon, which depend on whether a connection is
            // still available.
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessageBox(Module.br<string>(3236609126u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(2685347057u), this.fileName2)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(3524692158u), this.fileName2));
                    }
                    // In busy mode a cancel also returns the form to its idle look.
                    if (this.isBusy)
                    {
                        ShowIdleState();
                    }
                }
                else
                {
                    ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4034735290u), this.fileName2)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1330042299u), this.fileName2));
                    }
                    if (this.isBusy)
                    {
                        ShowIdleState();
                    }
                }
            }
            SetControlText(this.statusLabel, Module.br<string>(3798316593u));
            SetControlText(this.speedLabel2, Module.bo<string>(2502149522u));
            SetControlText(this.percentLabel2, Module.bo<string>(4093824365u));
            SetControlText(this.messageLabel, "");
            // The labels are reset before this check so a cancelled download still clears them,
            // but nothing after this point applies to it.
            if (IsCancelled(e))
            {
                return;
            }
            // The download counts as a success only if the file on disk is exactly totalBytes
            // long, the last total recorded by the progress handler. If the server reported no
            // length, TotalBytesToReceive was -1, so this never matches and the download goes to
            // the retry path. If the file is missing, reading its length throws and control goes
            // to the catch block.
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1331022498u), this.fileName2))) == this.totalBytes)
            {
                this.LatencyTestButtonRetries = 0;
                SetControlEnabled(this.LatencyTestButton, true);
                // On success the retry counter is cleared. Busy mode moves on by clicking
                // SleepButton; otherwise the installer at the startup path is launched.
                if (this.isBusy)
                {
                    ClickButton(this.SleepButton);
                }
                else
                {
                    LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(661275602u)), this.fileName2);
                }
                return;
            }
            // With the counter at 0 or 1, the folder is wiped and LatencyTestButton is clicked
            // again, which raises the counter to 1 and then 2. A third mismatch finds 2, skips
            // this block and gives up, and the counter is reset to 0 further down.
            if (this.LatencyTestButtonRetries < 2)
            {
                this.LatencyTestButtonRetries++;
                if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(3408808191u))))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(18545327u)), true);
                }
                SetControlText(this.messageLabel, Module.bq<string>(133957475u));
                SetControlEnabled(this.LatencyTestButton, true);
                ClickButton(this.LatencyTestButton);
                // If the re-click started a new transfer, the button is disabled again so it
                // cannot be pressed during it.
                if (IsDownloading())
                {
                    SetControlEnabled(this.LatencyTestButton, false);
                }
                return;
            }
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(18545327u))))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2406311181u)), true);
            }
            // Once out of retries, busy mode adds a line to logText and passes control on through
            // SleepButton; otherwise the user sees an error dialog.
            if (this.isBusy)
            {
                SetControlEnabled(this.LatencyTestButton, true);
                SetControlText(this.messageLabel, "");
                this.logText = ConcatThreeStrings(this.logText, Module.br<string>(755540641u), GetNewLine());
                ClickButton(this.SleepButton);
            }
            else
            {
                ShowMessageBox(Module.bo<string>(4119372166u), Module.bq<string>(2494976450u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            this.LatencyTestButtonRetries = 0;
            SetProgressValue(this.progressBar2, 0);
            SetControlText(this.statusLabel, Module.bo<string>(278914302u));
            SetControlText(this.speedLabel2, Module.br<string>(2350961781u));
            SetControlText(this.percentLabel2, Module.bo<string>(4093824365u));
            SetControlText(this.messageLabel, "");
            SetControlEnabled(this.LatencyTestButton, true);
        }
        catch (Exception ex)
        {
            // Any exception in the steps above follows the same split as a final failure: busy
            // mode logs and continues the chain, while interactive use shows the exception text
            // and resets the labels.
            this.webClient = null;
            if (this.isBusy)
            {
                SetControlEnabled(this.LatencyTestButton, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bq<string>(2414331050u), GetNewLine());
                ClickButton(this.SleepButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.LatencyTestButtonRetries = 0;
                SetProgressValue(this.progressBar2, 0);
                SetControlText(this.statusLabel, Module.bq<string>(124780922u));
                SetControlText(this.speedLabel2, Module.bq<string>(1867163510u));
                SetControlText(this.percentLabel2, Module.bq<string>(2505309687u));
                SetControlText(this.messageLabel, "");
                SetControlEnabled(this.LatencyTestButton, true);
            }
        }
    }

    /// <summary>
    /// Entry point for this tool's download. It runs an optional first prompt, a guard against
    /// overlapping downloads and the run-all pause and stop handling. It then chooses between
    /// reusing what is already under the startup path and downloading into a newly recreated
    /// folder.
    /// </summary>
    private void OnSleepButtonClick(object sender, EventArgs e)
    {
        // The first prompt appears only when not busy and only while messageLabel does not hold
        // one particular text. Yes starts an external process and stops, Cancel stops, and No
        // falls through to the download logic.
        if (StringNotEquals(GetControlText(this.messageLabel), Module.br<string>(3723766026u)) && !this.isBusy)
        {
            DialogResult dialogResult = ShowMessageBox(JoinStrings(new string[] { Module.bq<string>(1432072987u), GetNewLine(), GetNewLine(), Module.bo<string>(3373189014u), GetNewLine(), GetNewLine(), Module.br<string>(3488280326u), GetNewLine(), Module.bn<string>(3372680883u) }), Module.bp<string>(4220496010u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            if (dialogResult == DialogResult.Yes)
            {
                SetControlEnabled(this.SleepButton, true);
                try
                {
                    StartProcessWithArgs(Module.bp<string>(1987040484u), Module.bo<string>(138743726u));
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                return;
            }
            if (dialogResult == DialogResult.Cancel)
            {
                SetControlEnabled(this.SleepButton, true);
                return;
            }
        }
        try
        {
            // Only one download may run at a time, so a click during a transfer just shows a
            // warning.
            if (IsDownloading())
            {
                ShowMessageBox(Module.bq<string>(4211849875u), Module.bo<string>(558156451u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            PauseDuringRunAll();
            // A pending stop request in busy mode ends here: the form goes idle and the flag is
            // cleared so the next run starts clean.
            if (this.isBusy && this.runAllStopRequested)
            {
                try
                {
                    ShowIdleState();
                    this.runAllStopRequested = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            LoadGlobalSetting(Module.bn<string>(1735213368u));
            // When busy, a matching settingValue skips this tool and goes straight to StartButton.
            if (this.isBusy && StringEquals(settingValue, Module.bn<string>(2267664620u)))
            {
                ClickButton(this.StartButton);
                return;
            }
            // The button stays disabled for the rest of the attempt. Each exit below that does not
            // start a download, including the catch block, re-enables it.
            SetControlEnabled(this.SleepButton, false);
            LoadConfig(Module.bn<string>(1735213368u));
            // There are three cases. If the folder is missing, it is created. If the folder exists
            // but its expected file is missing, the folder is recreated empty. Otherwise the
            // existing content is checked against downloadUrl2 to see whether a new download is
            // needed.
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(857018882u))))
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3071037727u)));
            }
            else if (!FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(2386076613u))))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(3071037727u)), true);
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2234255238u)));
            }
            else
            {
                if (!IsDownloadNeeded(ConcatStrings(GetStartupPath(), Module.bp<string>(956284599u)), this.downloadUrl2))
                {
                    SetControlEnabled(this.SleepButton, true);
                    if (this.isBusy)
                    {
                        ClickButton(this.StartButton);
                    }
                    else
                    {
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(1705319198u)), Module.bp<string>(515778123u));
                    }
                    return;
                }
                // When a download is needed, busy or paused runs replace the folder without
                // asking. When not busy, Yes replaces it, No launches what is already on disk, and
                // Cancel leaves everything unchanged.
                if (this.isBusy || this.isPaused)
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3870726789u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(2234255238u)));
                }
                else
                {
                    DialogResult dialogResult = ShowMessageBox(ConcatFourStrings(Module.br<string>(3698382211u), GetNewLine(), GetNewLine(), Module.bp<string>(1618207943u)), Module.br<string>(3624866450u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult == DialogResult.No)
                    {
                        SetControlEnabled(this.SleepButton, true);
                        LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(3870726789u)), Module.br<string>(4064926210u));
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        SetControlEnabled(this.SleepButton, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(1705319198u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(3870726789u)));
                }
            }
            // The URL is checked before any WebClient is created, so a failed check is reported
            // before any file is written.
            if (!TryFetchContent(this.downloadUrl2))
            {
                if (this.isBusy)
                {
                    SetControlEnabled(this.SleepButton, true);
                    this.logText = ConcatThreeStrings(this.logText, Module.bp<string>(1737517435u), GetNewLine());
                    ClickButton(this.StartButton);
                }
                else
                {
                    ShowMessageBoxFull(ConcatFourStrings(Module.bn<string>(2489110383u), GetNewLine(), GetNewLine(), Module.bq<string>(3121632706u)), Module.br<string>(4177446361u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bq<string>(1403818550u));
                    SetControlEnabled(this.SleepButton, true);
                }
                return;
            }
            // The client is kept in webClient as well as in the local variable. Both handlers are
            // attached before the download starts so no event is missed, and the stopwatch starts
            // just before the download so speed is timed from the request.
            WebClient client = this.webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnSleepButtonDownloadCompleted));
                AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnSleepButtonDownloadProgress));
                StartStopwatch(this.downloadTimer);
                StartFileDownload(this.webClient, CreateUri(this.downloadUrl2), ConcatStrings(GetStartupPath(), Module.br<string>(1605571050u)));
            }
            finally
            {
                if (client != null)
                {
                    DisposeObject(client);
                }
            }
        }
        catch (Exception ex)
        {
            // Errors while preparing or starting the download clear webClient, then either log and
            // continue the chain or show the message. In both cases the button is re-enabled.
            this.webClient = null;
            if (this.isBusy)
            {
                SetControlEnabled(this.SleepButton, true);
                this.logText = ConcatThreeStrings(this.logText, Module.br<string>(252410518u), GetNewLine());
                ClickButton(this.StartButton);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(this.SleepButton, true);
        }
    }

    /// <summary>
    /// WebClient raises this event through the synchronization context captured when the download
    /// began, so the controls can be set directly when the download was started from the UI thread.
    /// </summary>
    private void OnSleepButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and then by elapsed seconds, giving KB per
        // second: 2,048,000 bytes after 4 s gives 500.
        this.speedLabel2.Text = string.Format(Module.bo<string>(2275786637u), (GetBytesReceived(e) / 1024.0 / GetElapsed(this.downloadTimer).TotalSeconds).ToString(Module.bp<string>(2488365336u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bo<string>(2034577923u);
        // Sizes are shown in MB by dividing by 1024 twice, so 5,242,880 bytes shows as 5.
        this.statusLabel.Text = string.Format(Module.br<string>(27157939u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(1571479037u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(818678890u)));
        // totalBytes keeps the latest reported total, and OnToolDownloadCompleted compares it with
        // the saved file's length.
        this.totalBytes = e.TotalBytesToReceive;
    }
}
