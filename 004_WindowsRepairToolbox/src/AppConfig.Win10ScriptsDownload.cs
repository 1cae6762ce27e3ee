/*
 * Checks conditions, starts an updater and downloads or launches a tool package in response to
 * button clicks. Every handler reports warnings through a message box and returns early, and turns
 * any exception into an error box, so nothing propagates to Windows Forms. OnStartButton7Click
 * reaches StartWin10ScriptsDownload, which chooses StartDownload on 64-bit systems and Download32BitWin10Scripts otherwise.
 * Download32BitWin10Scripts either launches a current local copy or starts an asynchronous WebClient download,
 * whose progress OnStartButton7DownloadProgress shows. While isBusy is set, most failures are turned into a
 * simulated click on cancelButton5 rather than a message box.
 */
using System;
using System.Windows.Forms;
// The string getters that this file calls through TfnXmlNode are Module's.
using TfnXmlNode = Module;
using System.Net;
using System.ComponentModel;

public partial class AppConfig : Form
{
    #region Win10ScriptsBtn

    private void CheckPrerequisites(object sender, EventArgs e)
    {
        try
        {
            // When IsServicePackInstalled reports true, only a warning appears and no process is
            // started.
            if (IsServicePackInstalled())
            {
                ShowMessageBoxWithDefault(TfnXmlNode.bq<string>(2030985620u), TfnXmlNode.bp<string>(31910415u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            StartProcessByName(TfnXmlNode.bq<string>(1259403524u));
        }
        catch (Exception ex)
        {
            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnStartButton7Click(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageBoxWithDefault(TfnXmlNode.bp<string>(3118497390u), TfnXmlNode.bq<string>(2386865041u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            LoadSetting(TfnXmlNode.bp<string>(593004985u));
            // LoadSetting runs before this check, and a busy run whose settingValue matches is
            // cancelled, so clicking again acts as a stop.
            if (isBusy && StringEquals(settingValue, TfnXmlNode.bn<string>(1471827986u)))
            {
                PerformButtonClick(cancelButton5);
                return;
            }
            // StartWin10ScriptsDownload is reached only when IsServicePackInstalled is false; otherwise a busy run
            // is cancelled and an idle one gets a warning.
            if (IsServicePackInstalled())
            {
                if (isBusy)
                {
                    PerformButtonClick(cancelButton5);
                    return;
                }
                ShowMessageBoxWithDefault(TfnXmlNode.bn<string>(3450208705u), TfnXmlNode.bp<string>(31910415u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            StartWin10ScriptsDownload();
        }
        catch (Exception ex)
        {
            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void StartWin10ScriptsDownload()
    {
        try
        {
            if (Is64BitOperatingSystem())
            {
                StartDownload();
            }
            else
            {
                Download32BitWin10Scripts();
            }
        }
        catch (Exception ex)
        {
            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    #endregion

    #region Win10Scripts_download

    /// <summary>
    /// Ends in one of three ways: the local package is launched, an error is reported, or an
    /// asynchronous download is started into the startup folder.
    /// </summary>
    private void Download32BitWin10Scripts()
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageBoxWithDefault(TfnXmlNode.bp<string>(3118497390u), TfnXmlNode.bp<string>(737251408u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // Disabled before any file work; most early exits below re-enable it, while a started
            // download leaves it disabled.
            SetEnabled(startButton7, false);
            ReadConfig(TfnXmlNode.bq<string>(672301117u));
            // Folder present but file missing: the folder is deleted recursively, recreated empty
            // and the download proceeds. File outdated against downloadUrl: error. Otherwise: launch.
            if (DirectoryExists(JoinStrings(GetStartupPath(), TfnXmlNode.bp<string>(77641263u))))
            {
                if (!FileExists(JoinStrings(GetStartupPath(), TfnXmlNode.bq<string>(781565321u))))
                {
                    DeleteDirectory(JoinStrings(GetStartupPath(), TfnXmlNode.bn<string>(1256403497u)), true);
                    CreateDirectory(JoinStrings(GetStartupPath(), TfnXmlNode.bp<string>(77641263u)));
                }
                else if (IsFileOutdated(JoinStrings(GetStartupPath(), TfnXmlNode.bo<string>(447888341u)), downloadUrl))
                {
                    // In a busy run the outdated case shows only the short warning, not the
                    // extended error box.
                    if (isBusy)
                    {
                        ShowMessageBoxWithDefault(TfnXmlNode.bp<string>(3118497390u), TfnXmlNode.bp<string>(737251408u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        return;
                    }
                    ShowMessageBoxExtended(JoinFourStrings(TfnXmlNode.bo<string>(2991337456u), GetNewLine(), GetNewLine(), TfnXmlNode.bm<string>(3166861556u)), TfnXmlNode.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, TfnXmlNode.bp<string>(2369533755u));
                    SetEnabled(startButton7, true);
                    return;
                }
                else
                {
                    // The existing file is current, so no download happens; a busy run is
                    // cancelled instead of launching.
                    SetEnabled(startButton7, true);
                    if (isBusy)
                    {
                        PerformButtonClick(cancelButton5);
                        return;
                    }
                    LaunchProcess(JoinStrings(GetStartupPath(), TfnXmlNode.bo<string>(2458869157u)), TfnXmlNode.bp<string>(32964518u));
                    return;
                }
            }
            else
            {
                CreateDirectory(JoinStrings(GetStartupPath(), TfnXmlNode.bn<string>(1256403497u)));
            }

            // This overload returning false counts as a failure before any WebClient exists; in a
            // busy run a line is appended to logText and the run is cancelled.
            if (!DownloadFile(downloadUrl))
            {
                if (isBusy)
                {
                    SetEnabled(startButton7, true);
                    logText = JoinThreeStrings(logText, TfnXmlNode.bn<string>(2375157377u), GetNewLine());
                    PerformButtonClick(cancelButton5);
                    return;
                }
                ShowMessageBoxExtended(JoinFourStrings(TfnXmlNode.bo<string>(2991337456u), GetNewLine(), GetNewLine(), TfnXmlNode.bm<string>(3166861556u)), TfnXmlNode.bo<string>(2745149632u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, TfnXmlNode.bp<string>(2369533755u));
                SetEnabled(startButton7, true);
                return;
            }

            // Both handlers are attached before the transfer starts so no progress or completion
            // event is missed, and timing begins just before it so the speed covers only the
            // transfer.
            using (webClient = CreateWebClient())
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnStartButton7X86DownloadCompleted));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnStartButton7DownloadProgress));
                StartStopwatch(downloadStopwatch);
                StartDownloadFile(webClient, CreateUri(downloadUrl), JoinStrings(GetStartupPath(), TfnXmlNode.bo<string>(3888036822u)));
            }
        }
        catch (Exception ex)
        {
            // The field is cleared on any failure so no partly set-up client stays referenced.
            webClient = null;
            if (isBusy)
            {
                SetEnabled(startButton7, true);
                logText = JoinThreeStrings(logText, TfnXmlNode.bo<string>(4275912256u), GetNewLine());
                PerformButtonClick(cancelButton5);
                return;
            }
            ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetEnabled(startButton7, true);
        }
    }

    private void OnStartButton7DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by elapsed seconds: 2,048,000 bytes after 4
        // s gives 2000 / 4 = 500 per second.
        speedLabel2.Text = string.Format(TfnXmlNode.bq<string>(4141824973u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(TfnXmlNode.bo<string>(3006266058u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage + TfnXmlNode.bm<string>(1380091907u);
        // Kept in totalBytes so the size is still known after the event.
        totalBytes = e.TotalBytesToReceive;
        // Both sizes are divided by 1024 twice: 5,242,880 bytes becomes 5; WebClient reports a
        // total of -1 when the length is unknown, which shows as a small negative number.
        bytesLabel2.Text = string.Format(TfnXmlNode.bo<string>(122632570u), (e.BytesReceived / 1024d / 1024d).ToString(TfnXmlNode.bo<string>(3720916945u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(TfnXmlNode.bm<string>(2349373817u)));
    }

    #endregion
}
