using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    #region Methods

    /// <summary>
    /// Completes a package download: checks the received file, retries or starts the program.
    /// </summary>
    private void OnDownloadButton2DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;

            // stop timing and make the progress bar go back to zero
            ResetStopwatch(downloadStopwatch);
            SetProgressValue(progressBar, 0);
            SetEnabled(downloadButton2, true);

            // if the download was cancelled then ...
            if (IsCancelled(e))
            {
                // if the internet is not available then ...
                if (!IsInternetAvailable())
                {
                    ShowMessageBoxWithDefault(Module.bn<string>(2565251684u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), fileName)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), fileName));
                    }
                }
                else
                {
                    ShowMessageBoxWithDefault(Module.bm<string>(3169735407u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

                    // remove the partly downloaded file
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), fileName)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), fileName));
                    }
                }

                if (isBusy)
                {
                    ResetInterface();
                }
            }

            // reset the labels
            SetControlText(bytesLabel, Module.bq<string>(536491620u));
            SetControlText(speedLabel, Module.bp<string>(2562673335u));
            SetControlText(percentLabel, Module.bo<string>(2442420873u));

            if (isBusy)
            {
                SetControlText(statusGroup, Module.bo<string>(1620230408u));
            }
            else
            {
                SetControlText(statusGroup, Module.bq<string>(981822620u));
            }

            if (IsCancelled(e))
            {
                return;
            }

            // if the downloaded file has the expected size then start the program
            if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), fileName))) == totalBytes)
            {
                if (Is64BitOperatingSystem())
                {
                    ReadConfig(Module.bo<string>(1162271010u));

                    if (isBusy)
                    {
                        PerformButtonClick(cancelButton10);
                    }
                    else
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bp<string>(2095473509u)), fileName);
                    }
                }
                else
                {
                    ReadConfig(Module.bq<string>(2453035584u));

                    if (!isBusy)
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bo<string>(3056862374u)), fileName);
                    }
                    else
                    {
                        PerformButtonClick(cancelButton10);
                    }
                }

                return;
            }

            // if the file is incomplete then retry the download up to two times
            if (downloadButton2Retries < 2)
            {
                downloadButton2Retries++;

                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bp<string>(916283230u), fileName)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), fileName));
                }

                SetControlText(statusGroup, Module.bq<string>(2616931890u));
                SetEnabled(downloadButton2, true);
                PerformButtonClick(downloadButton2);
                SetEnabled(downloadButton2, false);

                return;
            }

            // all attempts failed
            if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bm<string>(174634283u), fileName)))
            {
                DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bo<string>(2518315347u), fileName));
            }

            if (!isBusy)
            {
                ShowMessageBoxWithDefault(Module.bp<string>(3479073659u), Module.bp<string>(1172748567u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetEnabled(downloadButton2, true);
                SetControlText(statusGroup, Module.bp<string>(1850278463u));
                logText = JoinThreeStrings(logText, Module.bq<string>(4242044235u), GetNewLine());
                PerformButtonClick(cancelButton10);
            }

            // reset the form
            downloadButton2Retries = 0;
            SetProgressValue(progressBar, 0);
            SetEnabled(downloadButton2, true);
            SetControlText(bytesLabel, Module.bn<string>(3163523109u));
            SetControlText(speedLabel, Module.bq<string>(3950612616u));
            SetControlText(percentLabel, Module.bo<string>(2442420873u));

            if (isBusy)
            {
                SetControlText(statusGroup, Module.bp<string>(1850278463u));
            }
            else
            {
                SetControlText(statusGroup, Module.bo<string>(1483101844u));
            }
        }
        catch (Exception ex)
        {
            webClient = null;

            if (!isBusy)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                downloadButton2Retries = 0;
            }
            else
            {
                SetEnabled(downloadButton2, true);
                logText = JoinThreeStrings(logText, Module.bm<string>(297078615u), GetNewLine());
                PerformButtonClick(cancelButton10);
            }

            SetProgressValue(progressBar, 0);
            SetEnabled(downloadButton2, true);
            SetControlText(bytesLabel, Module.bn<string>(3163523109u));
            SetControlText(speedLabel, Module.bm<string>(3354273200u));
            SetControlText(percentLabel, Module.bp<string>(3675375548u));
            SetControlText(statusGroup, Module.bp<string>(1997687195u));
        }
    }

    /// <summary>
    /// Checks for a newer version of the program and downloads it when needed.
    /// </summary>
    private void OnCancelButton10Click(object sender, EventArgs e)
    {
        bool isOutdated = false;
        WebClient client = null;
        DialogResult answer = DialogResult.None;

        try
        {
            // if a download is already running then warn the user
            if (HasWebClient())
            {
                ShowMessageBoxWithDefault(Module.bn<string>(619667536u), Module.bp<string>(737251408u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            LoadSetting(Module.bn<string>(2556495448u));

            if (isBusy && StringEquals(settingValue, Module.bo<string>(2149927561u)))
            {
                PerformButtonClick(ActionButton01);
                return;
            }

            // ask the user before going on
            if (!isBusy && StringNotEquals(GetControlText(statusGroup), Module.bq<string>(636710882u)))
            {
                if (ShowMessageBoxWithDefault(Module.bp<string>(206725825u), Module.bp<string>(3993383278u), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }
            }

            SetEnabled(cancelButton10, false);
            ReadConfig(Module.bn<string>(2556495448u));

            // if the program is already present then check whether it is outdated
            if (FileExists(JoinStrings(GetStartupPath(), Module.bp<string>(1007744926u))))
            {
                isOutdated = false;

                if (IsInternetAvailable())
                {
                    webClient = client = CreateWebClient();

                    try
                    {
                        HttpWebRequest request = (HttpWebRequest)CreateWebRequest(downloadUrl);
                        SetAllowAutoRedirect(request, false);
                        HttpWebResponse response = (HttpWebResponse)GetWebResponse(request);
                        string location = GetNameValue(GetResponseHeaders(response), Module.bq<string>(3401979322u));
                        CloseResponse(response);

                        if (location != null)
                        {
                            isOutdated = IsFileOutdated(JoinStrings(GetStartupPath(), Module.bn<string>(733262720u)), location);
                        }
                    }
                    finally
                    {
                        if (client != null)
                        {
                            DisposeObject(client);
                        }
                    }

                    webClient = null;
                }

                // if the program is up to date then start it
                if (!isOutdated)
                {
                    SetEnabled(cancelButton10, true);

                    if (isBusy)
                    {
                        PerformButtonClick(ActionButton01);
                    }
                    else
                    {
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bn<string>(3963224771u)), Module.bq<string>(554762729u));
                    }

                    return;
                }

                if (isBusy)
                {
                    DeleteFile(JoinStrings(GetStartupPath(), Module.bq<string>(2152559023u)));
                }
                else
                {
                    // ask the user whether to update
                    answer = ShowMessageBoxWithDefault(JoinFourStrings(Module.bn<string>(916399215u), GetNewLine(), GetNewLine(), Module.bn<string>(2409673744u)), Module.bq<string>(3315610775u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                    if (answer == DialogResult.No)
                    {
                        SetEnabled(cancelButton10, true);
                        LaunchProcess(JoinStrings(GetStartupPath(), Module.bp<string>(2095473509u)), Module.bm<string>(2218919261u));
                        return;
                    }

                    if (answer != DialogResult.Yes)
                    {
                        SetEnabled(cancelButton10, true);
                        return;
                    }

                    DeleteFile(JoinStrings(GetStartupPath(), Module.bo<string>(2045427347u)));
                }
            }

            // if the package cannot be reached then ...
            if (!DownloadFile(downloadUrl))
            {
                if (isBusy)
                {
                    SetEnabled(cancelButton10, true);
                    PerformButtonClick(ActionButton01);
                }
                else
                {
                    ShowMessageBoxExtended(JoinFourStrings(Module.bp<string>(1841845639u), GetNewLine(), GetNewLine(), Module.bp<string>(2118014091u)), Module.bp<string>(1172748567u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(1390132516u));
                    SetEnabled(cancelButton10, true);
                }

                return;
            }

            if (!DirectoryExists(outputPath))
            {
                CreateDirectory(outputPath);
            }

            webClient = client = CreateWebClient();

            try
            {
                HttpWebRequest request = (HttpWebRequest)CreateWebRequest(downloadUrl);
                SetAllowAutoRedirect(request, false);
                HttpWebResponse response = (HttpWebResponse)GetWebResponse(request);
                string location = GetNameValue(GetResponseHeaders(response), Module.bo<string>(3459666410u));
                CloseResponse(response);

                // start the download
                if (location != null)
                {
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnCancelButton10DownloadCompleted));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnCancelButton10DownloadProgress));
                    StartStopwatch(downloadStopwatch);
                    StartDownloadFile(webClient, CreateUri(location), JoinStrings(GetStartupPath(), Module.bn<string>(733262720u)));
                }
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
            webClient = null;

            if (!isBusy)
            {
                ShowMessageBoxWithDefault(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                SetEnabled(cancelButton10, true);
                logText = JoinThreeStrings(logText, Module.bm<string>(3627380442u), GetNewLine());
                PerformButtonClick(ActionButton01);
            }

            SetEnabled(cancelButton10, true);
        }
    }

    /// <summary>
    /// Shows the download progress, speed and size.
    /// </summary>
    private void OnCancelButton10DownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // write the download speed to a label
        speedLabel.Text = string.Format(Module.bn<string>(3426168370u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bq<string>(564193050u)));

        // update the progress bar
        progressBar.Value = e.ProgressPercentage;

        // display percentage downloaded
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3286988182u);

        totalBytes = e.TotalBytesToReceive;

        // write total downloaded and total to be downloaded in megabytes to a label
        bytesLabel.Text = string.Format(Module.bo<string>(122632570u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bo<string>(3720916945u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bp<string>(3987058660u)));
    }

    #endregion
}
