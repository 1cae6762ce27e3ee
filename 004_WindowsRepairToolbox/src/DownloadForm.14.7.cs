/*
 * Two click handlers each download one file with WebClient into a folder under the application's
 * startup path and show the progress on speedLabel2, progressBar2, percentLabel2 and bytesLabel2.
 * Each click runs the same sequence: load a configuration, make sure the folder exists, ask
 * whether to replace, open or keep an existing copy, run a pre-check, then start
 * DownloadFileAsync. The webClient field is set while a transfer is running and set back to null
 * when it completes or fails. When isBusy is set, failures are appended to logText and another
 * button is clicked instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Once the checks pass, FilterSaveButton is disabled and each early return after that enables
    /// it again. After DownloadFileAsync starts it stays disabled, and only OnDownloadCompleted8 or
    /// the catch block can enable it again.
    /// </summary>
    private void OnDownloadButtonClick(object sender, EventArgs e)
    {
        // The OK/Cancel prompt defaults to Cancel, so pressing Enter aborts. When isBusy is set
        // the prompt is skipped and the run continues without asking.
        if (!isBusy && ShowMessageWithDefaultButton(Module.bs<string>(2230340782u), Module.bt<string>(4115869543u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
        {
            SetControlEnabled(FilterSaveButton, true);
            return;
        }

        try
        {
            // A click while HasWebClient reports a client only shows a warning. The button is left
            // as it is because it has not been disabled yet at this point.
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton(Module.bv<string>(2417737408u), Module.bt<string>(4287903332u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(FilterSaveButton, false);
            // The configuration is loaded before sourceUrl, targetPath and fileName are read
            // below.
            LoadConfigXml(Module.bt<string>(3311048246u));

            // If the folder is missing, it is created and the download starts. If it exists, the
            // user is asked only when targetPath is already inside it; otherwise the download goes
            // into the existing folder unchanged.
            if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bs<string>(1893312845u))))
            {
                CreateDirectory(ConcatText(GetStartupPath(), Module.bv<string>(2720559168u)));
            }
            else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2859613561u), targetPath)))
            {
                // Yes replaces the existing copy, No opens it instead of downloading, and Cancel
                // stops without changing anything.
                DialogResult result = ShowMessageWithDefaultButton(Module.bs<string>(2386904440u), Module.bt<string>(2603496073u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                if (result == DialogResult.No)
                {
                    SetControlEnabled(FilterSaveButton, true);
                    // No passes the location under the startup path and targetPath to
                    // LaunchProcess and ends the click without downloading.
                    LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(3174595486u)), targetPath);
                    return;
                }

                // Any result other than Yes, including closing the dialog, is treated like Cancel.
                if (result != DialogResult.Yes)
                {
                    SetControlEnabled(FilterSaveButton, true);
                    return;
                }

                // Yes deletes the folder recursively and creates it again empty, so no files from
                // the previous copy remain next to the new download.
                DeleteDirectory(ConcatText(GetStartupPath(), Module.bt<string>(3664434858u)), true);
                CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(3664434858u)));
            }

            // DownloadWithHeader works as a pre-check on sourceUrl. A false result ends the click
            // before any WebClient is created.
            if (!DownloadWithHeader(sourceUrl, Module.bw<string>(1264239335u)))
            {
                // In a batch run (isBusy) the failure is logged and control passes on by clicking
                // startButton10. In an interactive run an error dialog is shown instead.
                if (isBusy)
                {
                    SetControlEnabled(FilterSaveButton, true);
                    logText = ConcatThreeStrings(logText, Module.bw<string>(1535026004u), GetNewLine());
                    ClickButton(startButton10);
                }
                else
                {
                    ShowMessageWithOptions(ConcatFourStrings(Module.bv<string>(1122876028u), GetNewLine(), GetNewLine(), Module.bw<string>(35105312u)), Module.bw<string>(3739836821u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bw<string>(4045548727u));
                    SetControlEnabled(FilterSaveButton, true);
                }
                return;
            }

            using (webClient = CreateWebClient())
            {
                // These three request headers, one of them userAgent, are added before the request
                // is started.
                AddNameValue(GetWebHeaders(webClient), Module.bw<string>(358146658u), Module.bs<string>(3842022711u));
                AddNameValue(GetWebHeaders(webClient), Module.bw<string>(3262459258u), userAgent);
                AddNameValue(GetWebHeaders(webClient), Module.bt<string>(3477388645u), Module.bu<string>(3615660492u));
                AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted8);
                AddDownloadProgressHandler(webClient, OnDownloadProgress);
                // The stopwatch is started just before the request, so OnDownloadProgress measures
                // speed from the start of this transfer. OnDownloadCompleted8 resets it.
                StartStopwatch(stopwatch);
                // DownloadFileAsync returns at once. The file is written to startup path + folder
                // + fileName, and the outcome arrives in OnDownloadCompleted8.
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bw<string>(870449458u), fileName));
            }
        }
        catch (Exception ex)
        {
            // Any exception clears webClient and then uses the same busy/interactive split as a
            // failed pre-check.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(FilterSaveButton, true);
                logText = ConcatThreeStrings(logText, Module.bu<string>(3023962809u), GetNewLine());
                ClickButton(startButton10);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(FilterSaveButton, true);
        }
    }

    /// <summary>
    /// Speed is bytes received / 1024 / elapsed seconds, which gives KB per second: 2,048,000 bytes
    /// after 4 s gives 2000 / 4 = 500. Sizes are shown in MB, so 5,242,880 bytes is shown as 5.
    /// </summary>
    private void OnDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bs<string>(190193273u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bs<string>(1934975668u)));
        // ProgressPercentage is written straight to the bar, so the bar's range must cover 0 to
        // 100.
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bt<string>(1135621673u);
        bytesLabel2.Text = string.Format(Module.bu<string>(1158725049u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bv<string>(4236196385u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bv<string>(4236196385u)));
    }

    /// <summary>
    /// Completion handler for the FilterSaveButton download. A cancelled transfer is split by
    /// IsInternetAvailable only to choose different texts. Both cancel branches delete the partial
    /// file, reset the readout, call ResetRecordingState during a batch run and enable
    /// FilterSaveButton again. A finished transfer with an error is rethrown into the catch block.
    /// A clean one starts VerifyArchiveWork on a BackgroundWorker, which reports to
    /// OnBrowseCompleted.
    /// </summary>
    private void OnDownloadCompleted8(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch and webClient are reset before any branch runs, whichever way the
            // transfer ended.
            ResetStopwatch(stopwatch);
            webClient = null;

            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bs<string>(1656933268u));

                // Removing the file keeps a partial download from being left in the folder.
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(3470129602u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(2859613561u), fileName));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bs<string>(2743228669u));
                SetControlText(speedLabel2, Module.bt<string>(2046252179u));
                SetControlText(percentLabel2, Module.bt<string>(1241430882u));
                SetControlText(messageLabel, "");

                if (isBusy)
                {
                    ResetRecordingState();
                }
                SetControlEnabled(FilterSaveButton, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bt<string>(346322648u));

                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1797884505u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(3470129602u), fileName));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
                SetControlText(speedLabel2, Module.bt<string>(2046252179u));
                SetControlText(percentLabel2, Module.bs<string>(4265007045u));
                SetControlText(messageLabel, "");

                if (isBusy)
                {
                    ResetRecordingState();
                }
                SetControlEnabled(FilterSaveButton, true);
            }

            // This block runs only when neither cancel branch above ran, that is, when the
            // transfer finished or failed.
            if (!IsCancelled(e))
            {
                if (e.Error != null)
                {
                    // Rethrowing sends transfer errors through the same catch as local exceptions,
                    // so batch runs log the error and move on.
                    throw e.Error;
                }
                SetControlText(statusLabel, Module.bt<string>(789996197u));
                // Verification runs on a worker thread, so the form stays responsive. statusLabel
                // is set just before it starts.
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, VerifyArchiveWork);
                AddRunWorkerCompletedHandler(worker, OnBrowseCompleted);
                RunWorkerAsync(worker);
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(FilterSaveButton, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(729452007u), GetNewLine());
                ClickButton(startButton10);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(FilterSaveButton, true);
        }
    }

    /// <summary>
    /// Follows the same flow as OnDownloadButtonClick but for startButton10, with these
    /// differences: there is no opening confirmation, and Is64BitOperatingSystem picks the
    /// configuration and folder. The existing-copy path also uses fileName without its extension,
    /// DownloadFile is the pre-check, and no custom headers are set. A batch-run failure clicks
    /// ToolButtonTwo, and OnWorkerCompleted handles completion.
    /// </summary>
    private void OnStartDownloadClick(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton(Module.bs<string>(2171574989u), Module.bv<string>(1435629002u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(startButton10, false);

            // The OS bitness selects which configuration is loaded. Both branches then run the
            // same folder check with their own path pieces.
            if (Is64BitOperatingSystem())
            {
                LoadConfigXml(Module.bw<string>(1079734523u));

                // For a fileName of tool.zip, the existing copy is looked for at startup path +
                // segment + "tool" + segment + targetPath.
                if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bt<string>(4213917616u))))
                {
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(4213917616u)));
                }
                else if (FileExists(ConcatStrings(new string[] { GetStartupPath(), Module.bt<string>(99524194u), GetFileNameWithoutExtension(fileName), Module.bs<string>(3136171904u), targetPath })))
                {
                    DialogResult result = ShowMessageWithDefaultButton(Module.bv<string>(167657971u), Module.bs<string>(4289127410u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                    if (result == DialogResult.No)
                    {
                        SetControlEnabled(startButton10, true);
                        // No launches the copy from the location built from the file name, with
                        // targetPath, instead of downloading again.
                        LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3811483409u), GetFileNameWithoutExtension(fileName)), targetPath);
                        return;
                    }

                    if (result != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton10, true);
                        return;
                    }

                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bs<string>(2814493103u)), true);
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(3986825672u)));
                }
            }
            else
            {
                LoadConfigXml(Module.bv<string>(4134288034u));

                if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bs<string>(2814493103u))))
                {
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(3986825672u)));
                }
                else if (FileExists(ConcatStrings(new string[] { GetStartupPath(), Module.bs<string>(3955826885u), GetFileNameWithoutExtension(fileName), Module.bw<string>(1084224808u), targetPath })))
                {
                    DialogResult result = ShowMessageWithDefaultButton(Module.bu<string>(4084714389u), Module.bs<string>(4289127410u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                    if (result == DialogResult.No)
                    {
                        SetControlEnabled(startButton10, true);
                        LaunchProcess(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(99524194u), GetFileNameWithoutExtension(fileName)), targetPath);
                        return;
                    }

                    if (result != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton10, true);
                        return;
                    }

                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bv<string>(3875315758u)), true);
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bt<string>(4213917616u)));
                }
            }

            // DownloadFile is the pre-check here. A false result stops the click before any client
            // exists.
            if (!DownloadFile(sourceUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(startButton10, true);
                    logText = ConcatThreeStrings(logText, Module.bv<string>(2521020635u), GetNewLine());
                    // A batch run logs the failure and continues by clicking ToolButtonTwo.
                    ClickButton(ToolButtonTwo);
                }
                else
                {
                    ShowMessageWithOptions(ConcatFourStrings(Module.bu<string>(3468899818u), GetNewLine(), GetNewLine(), Module.bu<string>(3318267141u)), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bw<string>(513380932u));
                    SetControlEnabled(startButton10, true);
                }
                return;
            }

            using (webClient = CreateWebClient())
            {
                AddDownloadFileCompletedHandler(webClient, OnWorkerCompleted);
                AddDownloadProgressHandler(webClient, UpdateProgressDisplay);
                StartStopwatch(stopwatch);
                // The download target uses the same folder segment as the 32-bit existence check,
                // followed by the full fileName.
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bs<string>(3955826885u), fileName));
            }
        }
        catch (Exception ex)
        {
            // Same recovery as in OnDownloadButtonClick, but it enables startButton10 again and
            // passes control to ToolButtonTwo.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(startButton10, true);
                logText = ConcatThreeStrings(logText, Module.bu<string>(353455885u), GetNewLine());
                ClickButton(ToolButtonTwo);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(startButton10, true);
        }
    }

    /// <summary>
    /// Shows the same readout as OnDownloadProgress and also stores the latest TotalBytesToReceive
    /// in totalBytes, so it can be read after the transfer ends.
    /// </summary>
    private void UpdateProgressDisplay(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bv<string>(777579660u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(2474567553u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bw<string>(4010623490u);
        bytesLabel2.Text = string.Format(Module.bw<string>(1893890644u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(3875014911u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bu<string>(3875014911u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
