/*
 * Downloads a setup file from downloadUrl into a folder under the application's startup path and
 * reports its progress, then either runs the file or hands control to other buttons by clicking
 * them in code. OnCloseButton2Click decides whether to reuse, replace or fetch the file, then
 * starts an asynchronous WebClient transfer that feeds OnCloseButton2DownloadProgress.
 * OnActionButton142DownloadCompleted finishes a transfer started for ActionButton142, cleaning up
 * on cancel or error and re-clicking that button on success. The isBusy flag switches both flows
 * from interactive dialogs to a mode that appends errors to logText and moves on.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// When true, the handlers skip confirmation and error dialogs, append failures to logText and
    /// continue by clicking closeButton2 or ActionButton202.
    /// </summary>
    private bool isBusy = false;
    /// <summary>
    /// Set back to zero when a download fails while isBusy is false.
    /// </summary>
    private int ActionButton142Retries;
    private Button ActionButton142;
    private Button ActionButton202;
    private Button closeButton2;

    private void OnActionButton142DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The webClient field is cleared in both the try and the catch, so a finished,
            // cancelled or failed transfer does not leave it set.
            this.webClient = null;
            ResetStopwatch(this.downloadStopwatch);
            SetProgressValue(this.progressBar2, 0);
            SetEnabled(this.ActionButton142, true);
            // On cancel, the message shown depends on whether the internet is reachable, and a
            // partly written setup file is deleted if it exists.
            if (IsCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    ShowMessageBoxWithDefault(Module.bq<string>(236015059u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bp<string>(135292086u), this.setupFileName)))
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bp<string>(135292086u), this.setupFileName));
                }
                else
                {
                    ShowMessageBoxWithDefault(Module.bm<string>(3720474935u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bp<string>(135292086u), this.setupFileName)))
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2185595275u), this.setupFileName));
                }
                // In busy mode a cancelled download also resets the whole interface.
                if (this.isBusy)
                    ResetInterface();
            }
            SetControlText(this.bytesLabel2, Module.bn<string>(3163523109u));
            SetControlText(this.speedLabel2, Module.bp<string>(2562673335u));
            SetControlText(this.percentLabel2, Module.bo<string>(2442420873u));
            SetControlText(this.messageLabel, "");
            // Cancellation is checked again after the labels are reset, so a cancelled run removes
            // the whole download folder and returns before the error check.
            if (IsCancelled(e))
            {
                DeleteDirectory(JoinStrings(GetStartupPath(), Module.bn<string>(2358504803u)), true);
                return;
            }
            // The transfer's error is rethrown so that the catch below handles it the same way as
            // any other failure.
            if (GetAsyncError(e) != null)
                throw GetAsyncError(e);
            SetControlText(this.messageLabel, Module.bq<string>(3334267263u));
            SetEnabled(this.ActionButton142, true);
            // The button is enabled before being clicked, so the click reaches its handler and its
            // flow continues with the downloaded file.
            PerformButtonClick(this.ActionButton142);
        }
        catch (Exception ex)
        {
            this.webClient = null;
            // In busy mode the failure is logged and control moves on by clicking closeButton2,
            // with no dialog shown.
            if (this.isBusy)
            {
                SetEnabled(this.ActionButton142, true);
                logText = JoinThreeStrings(logText, Module.bn<string>(1609463505u), GetNewLine());
                PerformButtonClick(this.closeButton2);
            }
            else
            {
                // In interactive mode the exception text is shown, and the retry count, progress
                // bar and labels return to their idle state.
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.ActionButton142Retries = 0;
                SetProgressValue(this.progressBar2, 0);
                SetEnabled(this.ActionButton142, true);
                SetControlText(this.bytesLabel2, Module.bm<string>(2440205788u));
                SetControlText(this.speedLabel2, Module.bp<string>(2562673335u));
                SetControlText(this.percentLabel2, Module.bo<string>(2442420873u));
                SetControlText(this.messageLabel, "");
            }
        }
    }

    private void OnCloseButton2Click(object sender, EventArgs e)
    {
        try
        {
            // On these Windows versions the download is skipped: interactive mode shows a warning,
            // and busy mode goes straight to ActionButton202.
            if (IsServicePackInstalled() || IsWindowsVistaExact())
            {
                if (!this.isBusy)
                {
                    ShowMessageBoxWithDefault(Module.bn<string>(675565916u), Module.bp<string>(31910415u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }
                PerformButtonClick(this.ActionButton202);
                return;
            }
            // Only one transfer runs at a time, so a click while a WebClient is active only shows
            // a notice.
            if (HasWebClient())
            {
                ShowMessageBoxWithDefault(Module.bn<string>(619667536u), Module.bq<string>(2386865041u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            LoadSetting(Module.bn<string>(3519671388u));
            // LoadSetting fills settingValue; in busy mode a matching value skips this step and
            // passes on to ActionButton202.
            if (this.isBusy && StringEquals(settingValue, Module.bn<string>(1471827986u)))
            {
                PerformButtonClick(this.ActionButton202);
                return;
            }
            // The button stays disabled while the work runs, until one of the branches below
            // enables it again.
            SetEnabled(this.closeButton2, false);
            ReadConfig(Module.bn<string>(310661401u));
            // The user must confirm unless busy or unless messageLabel already shows a particular
            // text; answering No enables the button again and stops.
            if (StringNotEquals(GetControlText(this.messageLabel), Module.bn<string>(3671731108u)) && !this.isBusy)
            {
                if (ShowMessageBoxWithDefault(JoinFourStrings(Module.bo<string>(2336535086u), GetNewLine(), GetNewLine(), Module.bp<string>(3036522621u)), Module.bn<string>(614429520u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    SetEnabled(this.closeButton2, true);
                    return;
                }
            }
            // The download folder is created if it is missing, so that the setup file check and
            // the download target have a folder.
            if (!DirectoryExists(JoinStrings(GetStartupPath(), Module.bp<string>(2739921793u))))
                CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(842959858u)));
            if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bp<string>(3696782450u), this.setupFileName)))
            {
                // An existing file that IsFileOutdated reports as current for downloadUrl is not
                // fetched again: busy mode moves on to ActionButton202, and interactive mode runs
                // it.
                if (!IsFileOutdated(JoinThreeStrings(GetStartupPath(), Module.bp<string>(3696782450u), this.setupFileName), this.downloadUrl))
                {
                    if (this.isBusy)
                    {
                        SetEnabled(this.closeButton2, true);
                        PerformButtonClick(this.ActionButton202);
                        return;
                    }
                    SetEnabled(this.closeButton2, true);
                    LaunchProcess(JoinStrings(GetStartupPath(), Module.bm<string>(1872223154u)), this.setupFileName);
                    return;
                }
                // An outdated file in busy mode is replaced without asking, by wiping and
                // recreating the folder before the download below.
                if (this.isBusy)
                {
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bm<string>(1872223154u)), true);
                    CreateDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2739921793u)));
                }
                else
                {
                    DialogResult dialogResult = ShowMessageBoxWithDefault(JoinFourStrings(Module.bq<string>(488592186u), GetNewLine(), GetNewLine(), Module.bo<string>(3476248803u)), Module.bo<string>(2370817227u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // For an outdated file, No runs the existing copy, Cancel or closing the
                    // dialog stops with the button enabled, and only Yes falls through to wipe the
                    // folder and download again.
                    if (dialogResult == DialogResult.No)
                    {
                        SetEnabled(this.closeButton2, true);
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bn<string>(2066581191u)), this.setupFileName);
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        SetEnabled(this.closeButton2, true);
                        return;
                    }
                    DeleteDirectory(JoinStrings(GetStartupPath(), Module.bq<string>(2692532754u)), true);
                    CreateDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2739921793u)));
                }
            }
            else
            {
                // With no setup file present, the folder is recreated empty before the download.
                DeleteDirectory(JoinStrings(GetStartupPath(), Module.bp<string>(2739921793u)), true);
                CreateDirectory(JoinStrings(GetStartupPath(), Module.bo<string>(842959858u)));
            }
            // A false result from DownloadFile ends the click: busy mode logs it and moves on, and
            // interactive mode shows an extended error and enables the button again.
            if (!DownloadFile(this.downloadUrl))
            {
                if (this.isBusy)
                {
                    logText = JoinThreeStrings(logText, Module.bp<string>(2161232314u), GetNewLine());
                    PerformButtonClick(this.ActionButton202);
                }
                else
                {
                    ShowMessageBoxExtended(JoinFourStrings(Module.bn<string>(2123418097u), GetNewLine(), GetNewLine(), Module.bo<string>(783513668u)), Module.bq<string>(3767289064u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bp<string>(2851086604u));
                    SetEnabled(this.closeButton2, true);
                }
                return;
            }
            // The client is stored in the field so the rest of the form can see an active
            // transfer. Its handlers are attached before the download starts so that no progress
            // or completion event is missed.
            WebClient client = this.webClient = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnCloseButton2DownloadCompleted));
                AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnCloseButton2DownloadProgress));
                StartDownloadFile(this.webClient, CreateUri(this.downloadUrl), JoinThreeStrings(GetStartupPath(), Module.bn<string>(48016140u), this.setupFileName));
                // The stopwatch starts with the transfer, because the progress handler divides by
                // its elapsed time to get the speed.
                StartStopwatch(this.downloadStopwatch);
            }
            finally
            {
                if (client != null)
                    DisposeObject(client);
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            // Failures follow the same split as elsewhere: a dialog in interactive mode, or a log
            // entry and a click on ActionButton202 in busy mode. The button is enabled again in
            // both cases.
            if (!this.isBusy)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                SetEnabled(this.closeButton2, true);
            }
            else
            {
                SetEnabled(this.closeButton2, true);
                logText = JoinThreeStrings(logText, Module.bp<string>(2161232314u), GetNewLine());
                PerformButtonClick(this.ActionButton202);
            }
        }
    }

    private void OnCloseButton2DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is received bytes divided by 1024 and then by elapsed seconds, for example
        // 2,048,000 bytes after 4 seconds gives 500 KB/s.
        this.speedLabel2.Text = string.Format(Module.bp<string>(1227641500u), (GetBytesReceived(e) / 1024.0 / GetElapsed(this.downloadStopwatch).TotalSeconds).ToString(Module.bo<string>(3006266058u)));
        // The expected total size is kept in totalBytes on every progress event.
        this.totalBytes = e.TotalBytesToReceive;
        this.percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bo<string>(2824217579u);
        // Sizes are shown in megabytes by dividing by 1024 twice, so 5,242,880 received bytes
        // shows as 5 MB.
        this.bytesLabel2.Text = string.Format(Module.bp<string>(804793577u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(3987058660u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bq<string>(399911365u)));
        this.progressBar2.Value = e.ProgressPercentage;
    }
}
