/*
 * Downloads a tool in a form and decides what to do with the result. OnUpdateClick4 checks whether
 * a local copy exists and whether the remote one is newer, resolves the download target from a
 * header of an unredirected response, and starts an asynchronous file download.
 * OnDownloadProgress8 updates the labels and records the expected size in totalBytes.
 * OnDownloadCompleted38 compares the saved file's length with totalBytes, then launches the file,
 * retries, or gives up. When isBusy is set, dialogs are replaced by lines appended to logText and
 * simulated button clicks, so the sequence carries on without user input.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Runs when a download ends, whether cancelled or not. A cancelled download removes the
    /// partial file. A finished one is judged only by its size.
    /// </summary>
    private void OnDownloadCompleted38(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Clears the shared client before any branch runs, including the cancelled ones and
            // the exception path.
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            SetControlEnabled(ActionButton31, true);
            // The two cancel branches differ only in the message and icon shown. Either one then
            // falls through to the loop, which resets the labels and returns at the cancellation
            // check.
            if (IsDownloadCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bp<string>(402643147u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(4138679698u), fileName)))
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName));
                if (isBusy)
                    ResetUi();
            }
            else if (IsDownloadCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBox(Module.bp<string>(886434179u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName)))
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2528148532u), fileName));
                if (isBusy)
                    ResetUi();
            }

            // Every path through this body ends in a return, so it runs once and serves as a block
            // that the checks below leave early.
            while (true)
            {
                SetControlText(bytesLabel, Module.bp<string>(356957266u));
                SetControlText(speedLabel, Module.bn<string>(992591537u));
                SetControlText(percentLabel, Module.bo<string>(714427400u));
                if (!isBusy)
                    SetControlText(statusGroup, Module.bn<string>(2625631269u));
                else
                    SetControlText(statusGroup, Module.bo<string>(2028345725u));

                if (IsDownloadCancelled(e))
                    return;

                // A download counts as complete only when the saved file's length equals
                // totalBytes, the size last reported by OnDownloadProgress8. A shorter file falls
                // through to the retry logic.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4105101559u), fileName))) == totalBytes)
                {
                    // The config section loaded and the file launched depend on whether the OS is
                    // 64-bit. In isBusy mode, the next step is triggered by clicking
                    // downloadButton2 instead of launching the file.
                    if (Is64BitOperatingSystem())
                    {
                        LoadConfigFields(Module.br<string>(1697136314u));
                        if (isBusy)
                            ClickButton(downloadButton2);
                        else
                            LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(3012682677u)), fileName);
                    }
                    else
                    {
                        LoadConfigFields(Module.br<string>(626207328u));
                        if (isBusy)
                            ClickButton(downloadButton2);
                        else
                            LaunchFile(ConcatStrings(GetStartupPath(), Module.bp<string>(4209939432u)), fileName);
                    }
                    return;
                }

                // Allows two automatic retries. A first mismatch raises retryCount48 from 0 to 1
                // and retries, and a second raises it from 1 to 2. A third finds 2 and gives up,
                // making three attempts in all.
                if (retryCount48 < 2)
                {
                    retryCount48++;
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2528148532u), fileName)))
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName));
                    SetControlText(statusGroup, Module.bo<string>(2704984798u));
                    SetControlEnabled(ActionButton31, true);
                    // The button is enabled around the simulated click and disabled again
                    // afterwards, so it cannot be clicked by hand while the retry runs.
                    ClickButton(ActionButton31);
                    SetControlEnabled(ActionButton31, false);
                    return;
                }

                // Out of retries, the mismatched file is removed before the failure is reported or
                // logged.
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(17044710u), fileName)))
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(1866335810u), fileName));

                if (!isBusy)
                {
                    ShowMessageBox(Module.bn<string>(656103389u), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetControlEnabled(ActionButton31, true);
                    SetControlText(statusGroup, Module.bn<string>(1694927791u));
                    logText = ConcatThreeStrings(logText, Module.bn<string>(3359348377u), GetNewLine());
                    ClickButton(downloadButton2);
                }

                // Resetting the counter gives the next download its full set of retries.
                retryCount48 = 0;
                SetProgressValue(progressBar, 0);
                SetControlEnabled(ActionButton31, true);
                SetControlText(bytesLabel, Module.bp<string>(356957266u));
                SetControlText(speedLabel, Module.bo<string>(2517493795u));
                SetControlText(percentLabel, Module.br<string>(4018017296u));
                if (!isBusy)
                {
                    SetControlText(statusGroup, Module.bn<string>(2625631269u));
                    return;
                }
                return;
            }
        }
        catch (Exception ex)
        {
            // Any error while handling completion clears the client and resets the counter and the
            // labels, much like the give-up path.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetControlEnabled(ActionButton31, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(1206677229u), GetNewLine());
                ClickButton(downloadButton2);
            }
            retryCount48 = 0;
            SetProgressValue(progressBar, 0);
            SetControlEnabled(ActionButton31, true);
            SetControlText(bytesLabel, Module.bp<string>(356957266u));
            SetControlText(speedLabel, Module.bo<string>(2517493795u));
            SetControlText(percentLabel, Module.bq<string>(1855218488u));
            SetControlText(statusGroup, Module.bp<string>(1776605074u));
        }
    }

    /// <summary>
    /// Runs a series of checks, each of which can end the click early, before starting the
    /// asynchronous download.
    /// </summary>
    private void OnUpdateClick4(object sender, EventArgs e)
    {
        try
        {
            // Refuses to start a second transfer while a client is still held.
            if (HasWebClient())
            {
                ShowMessageBox(Module.bo<string>(2416016932u), Module.bp<string>(520947131u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            afb();

            // In isBusy mode with needsCleanup set, this click only resets the UI and clears the
            // flag. If the reset throws, the error is shown and the method continues.
            if (isBusy && needsCleanup)
            {
                try
                {
                    ResetUi();
                    needsCleanup = false;
                    return;
                }
                catch (Exception cleanupError)
                {
                    ShowMessageBox(GetExceptionMessage(cleanupError), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadServerSetting(Module.bn<string>(2733134531u));

            // In isBusy mode, a matching installDirectory2 value skips this download by clicking
            // cancelButton7.
            if (isBusy && StringEquals(installDirectory2, Module.bp<string>(395453548u)))
            {
                ClickButton(cancelButton7);
                return;
            }

            // Asks for confirmation only in interactive mode, and only when the status text
            // differs from the given value. Button2 (No) is the default, so pressing Enter
            // cancels.
            if (StringNotEquals(GetControlText(statusGroup), Module.br<string>(1967168762u)) && !isBusy)
            {
                if (ShowMessageBox(Module.bp<string>(3691037615u), Module.br<string>(551049645u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    return;
            }

            // Every exit below re-enables this button, except the one that starts the download.
            SetControlEnabled(downloadButton2, false);
            LoadConfigFields(Module.br<string>(949946679u));

            // An existing local copy triggers a version check. Without one, the code goes straight
            // to the download.
            if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(397938579u))))
            {
                bool isNewer = false;
                // When offline, isNewer stays false and the existing copy is used as it is.
                if (IsInternetAvailable())
                {
                    using (webClient = CreateWebClient())
                    {
                        HttpWebRequest request = (HttpWebRequest)CreateWebRequest(downloadUrl);
                        // Redirects are turned off so the header is read from the first response
                        // itself. If that header is absent, isNewer stays false.
                        SetAllowAutoRedirect(request, false);
                        WebResponse response = GetWebResponse(request);
                        string location = GetNameValue(GetResponseHeaders(response), Module.bn<string>(4020984869u));
                        CloseWebResponse(response);
                        if (location != null)
                            isNewer = IsRemoteFileNewer(ConcatStrings(GetStartupPath(), Module.br<string>(3613467935u)), location);
                    }
                    webClient = null;
                }

                // With no newer version, interactive mode launches the existing file, while isBusy
                // mode clicks cancelButton7 to move on.
                if (!isNewer)
                {
                    if (!isBusy)
                    {
                        SetControlEnabled(downloadButton2, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(3966924407u)), Module.bp<string>(2148292757u));
                    }
                    else
                    {
                        SetControlEnabled(downloadButton2, true);
                        ClickButton(cancelButton7);
                    }
                    return;
                }

                // In isBusy or paused mode, the old copy is deleted without asking. Otherwise Yes
                // deletes it and downloads, No launches the old copy, and Cancel or closing the
                // dialog just returns.
                if (isBusy || isPaused)
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(397938579u)));
                }
                else
                {
                    DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bq<string>(4042403819u), GetNewLine(), GetNewLine(), Module.bp<string>(3428980871u)), Module.bo<string>(3012302718u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(downloadButton2, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(3012682677u)), Module.bo<string>(3463230844u));
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(downloadButton2, true);
                        return;
                    }
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bp<string>(3437653916u)));
                }
            }

            // When DownloadFile returns false, the failure is reported in interactive mode or
            // logged in isBusy mode below.
            if (DownloadFile(downloadUrl))
            {
                if (!DirectoryExists(installDirectory))
                    CreateDirectory(installDirectory);

                // The unredirected request is repeated to get the target URI, and the download
                // starts only if the header is present. The handlers and the stopwatch are set up
                // before StartFileDownload, so the first progress event already has elapsed time
                // to divide by.
                using (webClient = CreateWebClient())
                {
                    HttpWebRequest request = (HttpWebRequest)CreateWebRequest(downloadUrl);
                    SetAllowAutoRedirect(request, false);
                    WebResponse response = GetWebResponse(request);
                    string location = GetNameValue(GetResponseHeaders(response), Module.bo<string>(2372136135u));
                    CloseWebResponse(response);
                    if (location != null)
                    {
                        AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted39));
                        AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgress8));
                        StartStopwatch(stopwatch);
                        StartFileDownload(webClient, CreateUri(location), ConcatStrings(GetStartupPath(), Module.bo<string>(2161127993u)));
                    }
                }
                return;
            }

            if (!isBusy)
            {
                ShowMessageBoxFull(ConcatFourStrings(Module.bq<string>(3985913145u), GetNewLine(), GetNewLine(), Module.bq<string>(4053747157u)), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bn<string>(2981458850u));
                SetControlEnabled(downloadButton2, true);
            }
            else
            {
                SetControlEnabled(downloadButton2, true);
                logText = ConcatThreeStrings(logText, Module.br<string>(2390119735u), GetNewLine());
                ClickButton(cancelButton7);
            }
        }
        catch (Exception ex)
        {
            // On failure, isBusy mode logs the error and clicks cancel, and interactive mode shows
            // the exception text. Either way, the button is re-enabled.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(downloadButton2, true);
                logText = ConcatThreeStrings(logText, Module.bn<string>(531197635u), GetNewLine());
                ClickButton(cancelButton7);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            SetControlEnabled(downloadButton2, true);
        }
    }

    private void OnDownloadProgress8(object sender, DownloadProgressChangedEventArgs e)
    {
        // Shows average speed in KB/s since the stopwatch started. For example, 2,048,000 bytes
        // after 4 seconds gives 2,048,000 / 1024 / 4 = 500.
        speedLabel.Text = string.Format(Module.bo<string>(3516039784u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bq<string>(3859283540u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3338598073u);
        // Shows received and total sizes in MB. For example, 5,242,880 bytes becomes 5,242,880 /
        // 1024 / 1024 = 5.
        bytesLabel.Text = string.Format(Module.bn<string>(3932904995u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bn<string>(2088198914u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bp<string>(2671074553u)));
        // Kept for OnDownloadCompleted38, which compares the saved file's length with this value.
        totalBytes = e.TotalBytesToReceive;
    }
}
