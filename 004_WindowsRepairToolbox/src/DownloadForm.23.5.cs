/*
 * Two download flows share this form's state. StartDownload3 asks for a folder, gates on
 * DownloadFile(sourceUrl), pulls a link out of the fetched page text with a regex and streams that
 * file into targetFolder; OnDownloadProgress5 and OnDownloadCompleted29 then report progress,
 * check the saved size, retry or launch the result. OnUpdateButtonClick checks whether a tool
 * folder under the startup path is missing, incomplete, outdated or current, and either runs the
 * existing copy or clears the folder and downloads again. The webClient field is set while a
 * transfer is starting or running. The stopwatch feeds the speed label, and totalBytes carries the
 * expected length from the progress handlers to the size check.
 */
using Ionic.Zip;
using Microsoft.VisualBasic;
using OpenHardwareMonitor.Hardware;
using System;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Management;
using System.Media;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;

public partial class DownloadForm : Form
{
    private void StartDownload3()
    {
        DialogResult dialogResult = default(DialogResult);
        WebClient client = default(WebClient);
        Match match = default(Match);
        string url = default(string);
        try
        {
            // The button stays disabled until an exit path re-enables it: cancel, gate failure,
            // the catch block or the completion handler. This stops a second download from
            // starting while the dialog or a transfer is open.
            this.SetControlEnabled(this.downloadButton3, false);
            this.LoadConfig(Module.bz<string>(3196912995u));
            dialogResult = this.RunDialog(this.folderDialog);
            // A result other than OK or Cancel falls through with targetFolder unchanged from any
            // earlier run.
            if (dialogResult == DialogResult.OK)
            {
                this.targetFolder = this.GetSelectedPath(this.folderDialog);
            }
            else if (dialogResult == DialogResult.Cancel)
            {
                // Cancelling resets all three labels to their idle text so no progress figures
                // from a previous run remain on screen.
                this.SetControlEnabled(this.downloadButton3, true);
                this.SetControlText(this.sizeLabel, Module.ca<string>(3478696107u));
                this.SetControlText(this.speedLabel2, Module.cc<string>(3934155602u));
                this.SetControlText(this.percentLabel2, Module.bz<string>(2692730507u));
                this.SetControlText(this.messageLabel, "");
                return;
            }
            // A false result from DownloadFile stops the flow before any WebClient exists. Because
            // no completion handler will run, the button has to be re-enabled here.
            if (!this.DownloadFile(this.sourceUrl))
            {
                this.ShowMessageWithOptions(this.JoinFourStrings(Module.ca<string>(2996588318u), this.GetNewLine(), this.GetNewLine(), Module.bx<string>(854813281u)), Module.bz<string>(3695206019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bx<string>(3973297586u));
                this.SetControlEnabled(this.downloadButton3, true);
                return;
            }
            string text = string.Empty;
            // The local and the field point to the same client. The field is cleared to null by
            // the completion handler and by the catch block below.
            client = (this.webClient = this.CreateWebClient());
            try
            {
                text = this.DownloadText(this.webClient, this.sourceUrl);
                match = this.MatchText(this.CreateRegex(Module.cc<string>(3679506133u)), text);
                // If the pattern does not match, url keeps its default null and is still passed to
                // CreateUri. Any exception raised there lands in the outer catch, which clears
                // webClient and re-enables the button.
                if (this.IsSuccess(match))
                {
                    url = this.ObjectToText(match);
                }
                // The stopwatch starts just before the transfer so the elapsed time used for speed
                // covers the whole download.
                this.StartStopwatch(this.stopwatch);
                // The destination is targetFolder and targetPath joined by a separator constant.
                // The completion handler rebuilds the same path to check the size, delete the file
                // or run it.
                this.DownloadFileAsyncTo(this.webClient, this.CreateUri(url), this.JoinThreeStrings(this.targetFolder, Module.ca<string>(1140770517u), this.targetPath));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgress5));
                this.AddDownloadCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted29));
            }
            finally
            {
                if (client != null)
                {
                    this.DisposeResource(client);
                }
            }
        }
        catch (Exception ex)
        {
            // Clearing the field lets HasWebClient-style checks treat the form as idle again after
            // a failed start.
            this.webClient = null;
            this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.SetControlEnabled(this.downloadButton3, true);
        }
    }

    private void OnDownloadProgress5(object sender, DownloadProgressChangedEventArgs e)
    {
        // The speed is bytes received divided by 1024 and by elapsed seconds. For example,
        // 2,097,152 bytes after 4 s gives 512. With zero elapsed seconds, double division gives
        // Infinity, or NaN when no bytes have arrived, rather than throwing.
        this.speedLabel2.Text = string.Format(Module.bz<string>(3378851969u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsed(this.stopwatch).TotalSeconds).ToString(Module.cb<string>(4069980111u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.cc<string>(2782623254u);
        // Both sizes are shown in megabytes. For example, 5,242,880 received of 10,485,760 shows 5
        // and 10. WebClient reports TotalBytesToReceive as -1 when the server sends no length.
        this.sizeLabel.Text = string.Format(Module.bz<string>(1683735766u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.cc<string>(4146828848u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.cc<string>(4146828848u)));
        // The last reported total is kept for the completion size check. A transfer that raises no
        // progress events leaves whatever value an earlier download stored.
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnDownloadCompleted29(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The client reference is dropped first so the form counts as idle whatever happens
            // below.
            this.webClient = null;
            this.ResetStopwatch(this.stopwatch);
            this.SetProgressValue(this.progressBar2, 0);
            this.SetControlEnabled(this.downloadButton3, true);
            // A cancelled transfer is reported as an error when the connection is down and as
            // information when it is up. In both cases any partial file is removed.
            if (this.IsCancelled(e) && !this.IsInternetAvailable())
            {
                this.ShowMessageBox(Module.ca<string>(2018262226u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.JoinThreeStrings(this.targetFolder, Module.cc<string>(61954115u), this.targetPath)))
                {
                    this.DeleteFile(this.JoinThreeStrings(this.targetFolder, Module.cc<string>(61954115u), this.targetPath));
                }
            }
            if (this.IsCancelled(e) && this.IsInternetAvailable())
            {
                this.ShowMessageBox(Module.cb<string>(1057995475u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (this.FileExists(this.JoinThreeStrings(this.targetFolder, Module.cb<string>(3527325387u), this.targetPath)))
                {
                    this.DeleteFile(this.JoinThreeStrings(this.targetFolder, Module.bx<string>(135106070u), this.targetPath));
                }
            }
            this.SetControlText(this.sizeLabel, Module.bx<string>(4005143116u));
            this.SetControlText(this.speedLabel2, Module.ca<string>(1615238766u));
            this.SetControlText(this.percentLabel2, Module.cc<string>(3525926197u));
            this.SetControlText(this.messageLabel, "");
            // Only IsCancelled is consulted here. A transfer that ended with an error but was not
            // cancelled still goes through the size comparison.
            if (!this.IsCancelled(e))
            {
                // The saved file's length must equal the total reported during progress. For
                // example, a 8,000,000-byte file against an expected 10,485,760 counts as a failed
                // download.
                if (this.GetFileSize(this.CreateFileInfo(this.JoinThreeStrings(this.targetFolder, Module.bz<string>(3086385821u), this.targetPath))) != this.totalBytes)
                {
                    // Counter38 caps the automatic retries. Starting from 0, the first two
                    // mismatches raise it to 1 and then 2 and restart the download. The third
                    // mismatch shows an error and resets it to 0, so there are at most three
                    // attempts.
                    if (this.Counter38 >= 2)
                    {
                        this.ShowMessageBox(Module.cb<string>(3305385530u), Module.cb<string>(4173034325u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        this.Counter38 = 0;
                        this.SetProgressValue(this.progressBar2, 0);
                        this.SetControlEnabled(this.downloadButton3, true);
                        this.SetControlText(this.sizeLabel, Module.cc<string>(1005658685u));
                        this.SetControlText(this.speedLabel2, Module.ca<string>(1615238766u));
                        this.SetControlText(this.percentLabel2, Module.bx<string>(3999527620u));
                        this.SetControlText(this.messageLabel, "");
                    }
                    else
                    {
                        this.Counter38++;
                        if (this.FileExists(this.JoinThreeStrings(this.targetFolder, Module.cb<string>(3527325387u), this.targetPath)))
                        {
                            this.DeleteFile(this.JoinThreeStrings(this.targetFolder, Module.cc<string>(61954115u), this.targetPath));
                        }
                        this.SetControlText(this.messageLabel, Module.cb<string>(2943718374u));
                        // The button is enabled before the simulated click so that the click can
                        // start StartDownload3's path again.
                        this.SetControlEnabled(this.downloadButton3, true);
                        this.ClickButton(this.downloadButton3);
                    }
                }
                else
                {
                    // On a size match, IsUpdating is set before the downloaded file is launched
                    // from the target folder.
                    this.IsUpdating = true;
                    this.SetControlEnabled(this.downloadButton3, true);
                    this.RunProcess(this.targetFolder, this.targetPath);
                }
            }
        }
        catch (Exception ex)
        {
            this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.SetControlEnabled(this.downloadButton3, true);
        }
    }

    private void OnUpdateButtonClick(object sender, EventArgs e)
    {
        DialogResult dialogResult = default(DialogResult);
        DialogResult dialogResult2 = default(DialogResult);
        WebClient client = default(WebClient);
        try
        {
            // Only one transfer may run at a time. While a client is held, the user is only warned
            // and nothing else changes.
            if (this.HasWebClient())
            {
                this.ShowMessageBox(Module.cc<string>(2817015377u), Module.cb<string>(557455235u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // cancelButton9 is disabled for the whole check. Each early return and each failure
            // path below re-enables it.
            this.SetControlEnabled(this.cancelButton9, false);
            // The OS bitness selects which configuration key is loaded. Both branches then follow
            // the same decision chain.
            if (this.Is64BitOs())
            {
                this.LoadConfig(Module.bx<string>(2845506613u));
                // Decision chain: a missing folder is created and downloaded into. A folder
                // lacking the target file is wiped, recreated and downloaded into. An outdated
                // copy is handled by the isBusy setting or the prompt. A current copy is run or
                // skipped.
                if (!this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3947000052u))))
                {
                    this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3947000052u)));
                }
                else if (!this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.cc<string>(3804171210u), this.targetPath)))
                {
                    this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(4094885368u)), true);
                    this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3947000052u)));
                }
                else if (this.NeedsUpdate(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(716273327u), this.targetPath), this.sourceUrl))
                {
                    // When isBusy is set, an outdated copy is replaced without prompting the user.
                    if (this.isBusy)
                    {
                        this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(467444888u)), true);
                        this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3947000052u)));
                    }
                    else
                    {
                        dialogResult = this.ShowMessageBox(this.JoinFourStrings(Module.cc<string>(2941680454u), this.GetNewLine(), this.GetNewLine(), Module.bz<string>(3587371671u)), Module.ca<string>(481043423u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        // No keeps and runs the existing outdated copy. Yes falls through to wipe
                        // the folder and download.
                        if (dialogResult == DialogResult.No)
                        {
                            this.SetControlEnabled(this.cancelButton9, true);
                            this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(2842698865u)), this.targetPath);
                            return;
                        }
                        // Cancel, or closing the box, lands here and leaves everything untouched.
                        if (dialogResult != DialogResult.Yes)
                        {
                            this.SetControlEnabled(this.cancelButton9, true);
                            return;
                        }
                        this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(2842698865u)), true);
                        this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(3311266572u)));
                    }
                }
                else
                {
                    // When the copy is current and isBusy is set, nothing runs. The click on
                    // cancelButton12 hands control onward instead.
                    if (this.isBusy)
                    {
                        this.SetControlEnabled(this.cancelButton9, true);
                        this.ClickButton(this.cancelButton12);
                        return;
                    }
                    this.SetControlEnabled(this.cancelButton9, true);
                    this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(4094885368u)), this.targetPath);
                    return;
                }
            }
            else
            {
                this.LoadConfig(Module.bz<string>(2853852264u));
                if (!this.DirectoryExists(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3947000052u))))
                {
                    this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(4094885368u)));
                }
                else if (!this.FileExists(this.JoinThreeStrings(this.GetStartupPath(), Module.ca<string>(2068308758u), this.targetPath)))
                {
                    this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3947000052u)), true);
                    this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.cb<string>(3947000052u)));
                }
                else if (this.NeedsUpdate(this.JoinThreeStrings(this.GetStartupPath(), Module.bx<string>(716273327u), this.targetPath), this.sourceUrl))
                {
                    if (this.isBusy)
                    {
                        this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.cc<string>(467444888u)), true);
                        this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(4094885368u)));
                    }
                    else
                    {
                        dialogResult2 = this.ShowMessageBox(this.JoinFourStrings(Module.bx<string>(1768291683u), this.GetNewLine(), this.GetNewLine(), Module.cb<string>(2061277153u)), Module.cb<string>(3571456281u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (dialogResult2 == DialogResult.No)
                        {
                            this.SetControlEnabled(this.cancelButton9, true);
                            this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bz<string>(3311266572u)), this.targetPath);
                            return;
                        }
                        if (dialogResult2 != DialogResult.Yes)
                        {
                            this.SetControlEnabled(this.cancelButton9, true);
                            return;
                        }
                        this.DeleteDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(4094885368u)), true);
                        this.EnsureDirectory(this.JoinPaths(this.GetStartupPath(), Module.ca<string>(4094885368u)));
                    }
                }
                else
                {
                    if (this.isBusy)
                    {
                        this.SetControlEnabled(this.cancelButton9, true);
                        this.ClickButton(this.cancelButton12);
                        return;
                    }
                    this.SetControlEnabled(this.cancelButton9, true);
                    this.RunProcess(this.JoinPaths(this.GetStartupPath(), Module.bx<string>(2842698865u)), this.targetPath);
                    return;
                }
            }
            // The same DownloadFile gate is used as in StartDownload3. When isBusy is set, the
            // failure is appended to logText and cancelButton12 is clicked instead of showing a
            // dialog.
            if (!this.DownloadFile(this.sourceUrl))
            {
                if (this.isBusy)
                {
                    this.SetControlEnabled(this.cancelButton9, true);
                    this.logText = this.JoinThreeStrings(this.logText, Module.cb<string>(3522130372u), this.GetNewLine());
                    this.ClickButton(this.cancelButton12);
                    return;
                }
                this.ShowMessageWithOptions(this.JoinFourStrings(Module.cc<string>(3596659330u), this.GetNewLine(), this.GetNewLine(), Module.cc<string>(3684825448u)), Module.bz<string>(3695206019u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bz<string>(2971528432u));
                this.SetControlEnabled(this.cancelButton9, true);
                return;
            }
            client = (this.webClient = this.CreateWebClient());
            try
            {
                // Here the handlers are attached before the transfer starts. OnDownloadCompleted30
                // receives the finished download.
                this.AddDownloadCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnDownloadCompleted30));
                this.AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnDownloadProgressUpdate));
                this.StartStopwatch(this.stopwatch);
                // The file goes to a fixed location under the startup path, not to a user-chosen
                // folder.
                this.DownloadFileAsyncTo(this.webClient, this.CreateUri(this.sourceUrl), this.JoinPaths(this.GetStartupPath(), Module.bz<string>(3533202591u)));
            }
            finally
            {
                if (client != null)
                {
                    this.DisposeResource(client);
                }
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            // When isBusy is set, the failure is logged and cancelButton12 is clicked. The
            // exception message box that follows is still shown.
            if (this.isBusy)
            {
                this.SetControlEnabled(this.cancelButton9, true);
                this.logText = this.JoinThreeStrings(this.logText, Module.cc<string>(1213012616u), this.GetNewLine());
                this.ClickButton(this.cancelButton12);
            }
            this.ShowMessageBox(this.GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            this.SetControlEnabled(this.cancelButton9, true);
        }
    }

    /// <summary>
    /// This follows the same arithmetic as OnDownloadProgress5, taking number formats from
    /// different keys. It also stores totalBytes, but this flow's completion handler is
    /// OnDownloadCompleted30.
    /// </summary>
    private void OnDownloadProgressUpdate(object sender, DownloadProgressChangedEventArgs e)
    {
        this.speedLabel2.Text = string.Format(Module.bz<string>(3378851969u), (this.GetBytesReceived(e) / 1024.0 / this.GetElapsed(this.stopwatch).TotalSeconds).ToString(Module.bz<string>(1515716921u)));
        this.progressBar2.Value = e.ProgressPercentage;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.cc<string>(2782623254u);
        this.sizeLabel.Text = string.Format(Module.bz<string>(1683735766u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.ca<string>(2747524224u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.cb<string>(556354636u)));
        this.totalBytes = e.TotalBytesToReceive;
    }
}
