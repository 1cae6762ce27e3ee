/*
 * Manages a downloaded tool for the form: a click handler decides whether the local copy under the
 * startup path can run as is or must be fetched again, a progress handler updates the second
 * progress bar and its labels, and a completion handler checks the result and retries. The click
 * handler stores the WebClient in the shared webClient field, and both handlers' error paths clear
 * it, so HasWebClient shows whether a download is running. The completion handler compares the
 * saved file's length with totalBytes, which only the progress handler sets. When isBusy is set,
 * outcomes are passed on by clicking other buttons instead of showing dialogs, and failures append
 * a line to logText.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{



    /// <summary>
    /// Counts re-attempts after a completed download whose length did not match; it allows two
    /// retries (the values 0 and 1 pass the &lt; 2 check) and is reset to 0 on success, on giving
    /// up and on exceptions.
    /// </summary>
    private int closeButton2Retries;





    /// <summary>
    /// Clicked from code in busy mode to pass control on when this tool is skipped, already
    /// current, or failed to download.
    /// </summary>
    private Button startButton8;





    /// <summary>
    /// Clears the client reference first so HasWebClient reports idle, then resets the stopwatch
    /// and progress bar before the outcome is examined.
    /// </summary>
    private void OnCloseButton2DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.webClient = null;
            ResetStopwatch(downloadStopwatch);
            SetProgressValue(this.progressBar2, 0);
            SetEnabled(this.closeButton2, true);
            // A cancelled transfer is split by internet availability only to pick the message and
            // icon; both branches delete the partial file and reset the interface when isBusy.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Module.bm<string>(3720474935u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bo<string>(3047878391u), fileName)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bn<string>(48016140u), fileName));
                }
                if (this.isBusy)
                {
                    ResetInterface();
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Module.bn<string>(3236504012u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bq<string>(4099116691u), fileName)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bp<string>(3696782450u), fileName));
                }
                if (this.isBusy)
                {
                    ResetInterface();
                }
            }
            SetControlText(this.bytesLabel2, Module.bn<string>(3163523109u));
            SetControlText(this.speedLabel2, Module.bq<string>(3950612616u));
            SetControlText(this.percentLabel2, Module.bp<string>(3675375548u));
            SetControlText(this.messageLabel, "");
            // When IsCancelled reports true, the handler stops here after the labels are reset, so
            // the length check below runs only for completions that were not cancelled.
            if (IsCancelled(e))
            {
                return;
            }
            // Success is judged only by file length matching totalBytes, the last
            // TotalBytesToReceive seen by the progress handler; for example, a 5,242,880-byte file
            // passes when the server announced 5,242,880 bytes.
            if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bm<string>(3058786479u), fileName))) == this.totalBytes)
            {
                this.closeButton2Retries = 0;
                SetEnabled(this.closeButton2, true);
                if (this.isBusy)
                {
                    // In busy mode, clicking ActionButton202 again re-enters its click handler,
                    // which now finds the file and decides from there whether to continue to
                    // startButton8.
                    PerformButtonClick(this.ActionButton202);
                }
                else
                {
                    LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(842959858u)), fileName);
                }
            }
            else if (this.closeButton2Retries < 2)
            {
                this.closeButton2Retries++;
                if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bm<string>(1872223154u))))
                {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(1872223154u)), true);
                }
                SetControlText(this.messageLabel, Module.bo<string>(31407167u));
                SetEnabled(this.closeButton2, true);
                PerformButtonClick(this.closeButton2);
                // If that click started a new download, the button is disabled again so it cannot
                // be pressed while the client is active.
                if (HasWebClient())
                {
                    SetEnabled(this.closeButton2, false);
                }
            }
            else
            {
                if (DirectoryExists(JoinStrings(GetStartupPath(), Module.bo<string>(842959858u))))
                {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2739921793u)), true);
                }
                // Once retries are used up, busy mode logs the failure and moves on through
                // ActionButton202, while interactive use shows an error box; both paths then reset
                // the counter and labels.
                if (this.isBusy)
                {
                    SetEnabled(this.closeButton2, true);
                    SetControlText(this.messageLabel, "");
                    logText = JoinThreeStrings(logText, Module.bp<string>(2161232314u), GetNewLine());
                    PerformButtonClick(this.ActionButton202);
                }
                else
                {
                    ShowMessageBoxWithDefault(Module.bp<string>(3479073659u), Module.bn<string>(1681154561u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                this.closeButton2Retries = 0;
                SetProgressValue(this.progressBar2, 0);
                SetEnabled(this.closeButton2, true);
                SetControlText(this.bytesLabel2, Module.bn<string>(3163523109u));
                SetControlText(this.speedLabel2, Module.bo<string>(1745737952u));
                SetControlText(this.percentLabel2, Module.bm<string>(521238993u));
                SetControlText(this.messageLabel, "");
            }
        }
        catch (Exception ex)
        {
            // Any exception in the completion logic clears the client, then either continues the
            // busy sequence with a log line or shows the exception text and resets the counter and
            // labels.
            this.webClient = null;
            if (this.isBusy)
            {
                SetEnabled(this.closeButton2, true);
                logText = JoinThreeStrings(logText, Module.bp<string>(2161232314u), GetNewLine());
                PerformButtonClick(this.ActionButton202);
                return;
            }
            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.closeButton2Retries = 0;
            SetProgressValue(this.progressBar2, 0);
            SetEnabled(this.closeButton2, true);
            SetControlText(this.bytesLabel2, Module.bn<string>(3163523109u));
            SetControlText(this.speedLabel2, Module.bq<string>(3950612616u));
            SetControlText(this.percentLabel2, Module.bn<string>(26204178u));
            SetControlText(this.messageLabel, "");
        }
    }

    /// <summary>
    /// Chooses between running an existing copy and downloading a new one; only one download may be
    /// active, and the webClient field tracks that.
    /// </summary>
    private void OnActionButton202Click(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageBoxWithDefault(Module.bo<string>(4022260131u), Module.bm<string>(2888617941u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // The loaded setting is compared with a fixed value; in busy mode a match skips this
            // tool entirely by clicking startButton8.
            LoadSetting(Module.bm<string>(1093226739u));
            if (this.isBusy && StringEquals(settingValue, Module.bo<string>(2149927561u)))
            {
                PerformButtonClick(this.startButton8);
                return;
            }
            SetEnabled(this.ActionButton202, false);
            ReadConfig(Module.bm<string>(1093226739u));
            // The folder checks form a chain: a missing folder is created; a folder without the
            // file is recreated empty; a file that IsFileOutdated does not flag is launched (or,
            // in busy mode, skipped through startButton8) without downloading; an outdated file is
            // replaced automatically in busy mode, or only after the user answers Yes.
            if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bm<string>(2973702210u))))
            {
                CreateDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2116555569u)));
            }
            else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bm<string>(2241298740u), fileName)))
            {
                DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(2255475938u)), true);
                CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(2255475938u)));
            }
            else if (!IsFileOutdated(JoinThreeStrings(GetStartupPath(), Module.bp<string>(1270859723u), fileName), downloadUrl))
            {
                if (this.isBusy)
                {
                    SetEnabled(this.ActionButton202, true);
                    PerformButtonClick(this.startButton8);
                    return;
                }
                // On 64-bit systems two launches are made, one for each path.
                if (Is64BitOperatingSystem())
                {
                    SetEnabled(this.ActionButton202, true);
                    LaunchProcess(JoinStrings(GetStartupPath(), Module.bp<string>(1115018167u)), fileName);
                    SetEnabled(this.ActionButton202, true);
                    LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(411818300u)), fileName);
                    return;
                }
                SetEnabled(this.ActionButton202, true);
                LaunchProcess(JoinStrings(GetStartupPath(), Module.bq<string>(1210733332u)), fileName);
                return;
            }
            else if (this.isBusy)
            {
                DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(2255475938u)), true);
                CreateDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(2255475938u)));
            }
            else
            {
                // Yes deletes and recreates the folder so the download starts fresh, No runs the
                // existing outdated copy, and Cancel or closing the box only re-enables the
                // button.
                DialogResult answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bo<string>(768585066u), GetNewLine(), GetNewLine(), Module.bq<string>(2222968735u)), Module.bp<string>(4076412150u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (answer == DialogResult.No)
                {
                    SetEnabled(this.ActionButton202, true);
                    if (Is64BitOperatingSystem())
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bn<string>(1876916833u)), fileName);
                    }
                    else
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(411818300u)), fileName);
                    }
                    return;
                }
                if (answer != DialogResult.Yes)
                {
                    SetEnabled(this.ActionButton202, true);
                    return;
                }
                DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(2973702210u)), true);
                CreateDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(9121655u)));
            }
            // DownloadFile is checked with the URL before any WebClient is created; a false result
            // ends the attempt with a log line in busy mode, or with an extended message box
            // otherwise.
            if (!DownloadFile(downloadUrl))
            {
                if (this.isBusy)
                {
                    SetEnabled(this.ActionButton202, true);
                    logText = JoinThreeStrings(logText, Module.bo<string>(1920053912u), GetNewLine());
                    PerformButtonClick(this.startButton8);
                    return;
                }
                ShowMessageBoxExtended(JoinFourStrings(Module.bn<string>(2123418097u), GetNewLine(), GetNewLine(), Module.bq<string>(4278405228u)), Module.bp<string>(1172748567u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(439151236u));
                SetEnabled(this.ActionButton202, true);
                return;
            }
            // The client is stored in the field before handlers are attached and the transfer
            // starts, so a second click sees it through HasWebClient and is turned away.
            WebClient client = this.webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnActionButton202DownloadCompleted));
                AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnActionButton202DownloadProgress));
                // The stopwatch starts just before the request so the speed the progress handler
                // shows is measured from the start of the transfer.
                StartStopwatch(downloadStopwatch);
                StartDownloadFile(this.webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), Module.bm<string>(3768199141u)));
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
            // Exceptions clear the client so later clicks are not blocked, then either continue
            // the busy sequence with a log line or show the message; the button is re-enabled in
            // both cases.
            this.webClient = null;
            if (this.isBusy)
            {
                SetEnabled(this.ActionButton202, true);
                logText = JoinThreeStrings(logText, Module.bo<string>(1920053912u), GetNewLine());
                PerformButtonClick(this.startButton8);
            }
            else
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetEnabled(this.ActionButton202, true);
        }
    }

    /// <summary>
    /// Speed is bytes received divided by 1024 and by elapsed seconds, which gives KB per second;
    /// for example, 2,097,152 bytes after 4 s gives 512. The size figures divide twice by 1024 to
    /// give megabytes, and totalBytes is refreshed on each event for the completion length check.
    /// </summary>
    private void OnActionButton202DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.bq<string>(4141824973u), (GetBytesReceived(e) / 1024.0 / GetElapsed(this.downloadStopwatch).TotalSeconds).ToString(Module.bm<string>(1264526538u)));
        // ProgressPercentage is written straight to the bar, so this relies on the bar's range
        // covering 0 to 100.
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bq<string>(1923648311u);
        this.bytesLabel2.Text = string.Format(Module.bq<string>(2134287914u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bm<string>(2349373817u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(399911365u)));
        this.totalBytes = e.TotalBytesToReceive;
    }
}
