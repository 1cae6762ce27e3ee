/*
 * Runs one download inside a Windows Forms dialog and reacts to its outcome. The click handler
 * loads a configuration and prepares a folder under the startup path, choosing the branch by
 * whether the OS is 64-bit. It may ask the user about an existing target file, then starts an
 * asynchronous WebClient download. Progress events update the labels and bar and record the
 * expected size. The completion handler either resets the UI after a cancel, retries or gives up
 * after an error or size mismatch, or hands off to a BackgroundWorker. When isBusy is set,
 * failures are appended to logText and cancelButton2 is clicked instead of showing a message box.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;
using Module = wTfGKtmQssdXyRIrtOvzYEXMHUcl.of;

public partial class DownloadForm : Form
{
    /// <summary>
    /// When true, failures are not shown to the user: each one adds a line to logText and clicks
    /// cancelButton2 programmatically.
    /// </summary>
    private bool isBusy;

    /// <summary>
    /// Expected download size from the latest progress event; zero makes the completion handler
    /// skip the file-length check.
    /// </summary>
    private long totalBytes;

    /// <summary>
    /// Set when a download starts and cleared to null on completion or on any caught exception; the
    /// click handler checks HasWebClient() first and refuses to start a second download.
    /// </summary>
    private WebClient webClient;

    /// <summary>
    /// Counts consecutive failed attempts; see the retry branch in OnDownloadCompleted25.
    /// </summary>
    private int PageWidth;

    private Button cancelButton2;

    private Button AlertApplyButton;

    private ProgressBar progressBar;

    private GroupBox statusGroup;

    private Label percentLabel;

    private Label bytesLabel;

    private Label speedLabel;

    private Label messageLabel;

    /// <summary>
    /// Started just before the download and reset on completion; its elapsed time is the divisor
    /// for the speed label.
    /// </summary>
    private Stopwatch stopwatch;

    private string sourceUrl;

    private string targetPath;

    private string fileName;

    private string logText;

    /// <summary>
    /// Prepares the working folder, settles a conflict with an existing target file, then starts
    /// the asynchronous download. AlertApplyButton stays disabled while a download runs, and every
    /// early exit re-enables it.
    /// </summary>
    private void OnDownloadClick4(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton(Module.bt<string>(1963726378u), Module.bs<string>(539719851u), MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // Disabled before any work so the download cannot be started again while this handler
            // is running.
            SetControlEnabled(AlertApplyButton, false);
            // The two branches load different configuration XML and use different folder names,
            // chosen by OS bitness.
            if (Is64BitOperatingSystem())
            {
                LoadConfigXml(Module.bw<string>(3890048096u));
                if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bv<string>(3561034367u))))
                {
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bv<string>(3561034367u)));
                }
                else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3040966738u), targetPath)))
                {
                    // Yes means replace, No means use the existing file, and Cancel or closing the
                    // box means stop.
                    DialogResult answer = ShowMessageWithDefaultButton(Module.bv<string>(167657971u), Module.bu<string>(2366237303u),
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(AlertApplyButton, true);
                        // The existing copy is launched with targetPath as its argument, and no
                        // download takes place.
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(2528094497u)), targetPath);
                        return;
                    }

                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(AlertApplyButton, true);
                        return;
                    }

                    // The whole folder is deleted recursively and then recreated, so a fresh
                    // download starts from an empty directory.
                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bv<string>(3561034367u)), true);
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(2528094497u)));
                }
            }
            else
            {
                LoadConfigXml(Module.bv<string>(3820006643u));
                if (!DirectoryExists(ConcatText(GetStartupPath(), Module.bt<string>(3767128271u))))
                {
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(2528094497u)));
                }
                else if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(949417063u), targetPath)))
                {
                    DialogResult answer = ShowMessageWithDefaultButton(Module.bs<string>(2386904440u), Module.bw<string>(3726997666u),
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(AlertApplyButton, true);
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(1193163028u)), targetPath);
                        return;
                    }

                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(AlertApplyButton, true);
                        return;
                    }

                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bw<string>(2314888588u)), true);
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bu<string>(2528094497u)));
                }
            }

            // A false result stops the download before any WebClient is created, and the failure
            // goes to the log or to an error box depending on isBusy.
            if (!DownloadFile(sourceUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(AlertApplyButton, true);
                    logText = ConcatThreeStrings(logText, Module.bw<string>(1810036601u), GetNewLine());
                    ClickButton(cancelButton2);
                }
                else
                {
                    ShowMessageWithOptions(
                        ConcatFourStrings(Module.bv<string>(1122876028u), GetNewLine(), GetNewLine(), Module.bu<string>(3318267141u)),
                        Module.bw<string>(3739836821u), MessageBoxButtons.OK, MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1, 0, Module.bw<string>(3262192901u));
                    SetControlEnabled(AlertApplyButton, true);
                }

                return;
            }

            WebClient client = CreateWebClient();
            webClient = client;
            try
            {
                // Both handlers are attached before DownloadFileAsync so that no progress or
                // completion event is missed.
                AddDownloadFileCompletedHandler(webClient, OnDownloadCompleted25);
                AddDownloadProgressHandler(webClient, OnDownloadProgressChanged22);
                // Cleared so that a size left over from an earlier attempt cannot fail the length
                // check for this one.
                totalBytes = 0;
                StartStopwatch(stopwatch);
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), Module.bv<string>(1543036857u), fileName));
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
            // Cleared so that a later click is not refused as if a download were still running.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(AlertApplyButton, true);
                logText = ConcatThreeStrings(logText, Module.bw<string>(1810036601u), GetNewLine());
                ClickButton(cancelButton2);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }

            SetControlEnabled(AlertApplyButton, true);
        }
    }

    /// <summary>
    /// Speed is received bytes divided by 1024 and by elapsed seconds, giving kilobytes per second.
    /// For example, 2,097,152 bytes after 4 s shows 512. Sizes are divided by 1024 twice, so
    /// 5,242,880 bytes displays as 5.
    /// </summary>
    private void OnDownloadProgressChanged22(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.bw<string>(2226178917u),
            (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bt<string>(2951189295u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bt<string>(1135621673u);
        bytesLabel.Text = string.Format(Module.bv<string>(1959226599u),
            (e.BytesReceived / 1024d / 1024d).ToString(Module.bv<string>(4236196385u)),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bu<string>(3875014911u)));
        // Saved on every event so the completion handler can compare it with the length of the
        // file on disk.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Resets the UI when the download was cancelled, then checks a finished download for an error
    /// or a size mismatch. A bad result either retries or gives up, and a good one starts
    /// background processing.
    /// </summary>
    private void OnDownloadCompleted25(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            // Both cancel branches do the same cleanup: delete any partial file and reset the bar
            // and labels. They differ only in the message chosen by IsInternetAvailable().
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bv<string>(1441282047u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3040966738u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(812718434u), fileName));
                }

                SetProgressValue(progressBar, 0);
                SetControlText(bytesLabel, Module.bu<string>(542910478u));
                SetControlText(speedLabel, Module.bw<string>(933747176u));
                SetControlText(percentLabel, Module.bt<string>(1241430882u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    // In busy mode, recording state is reset as well, so the next run starts
                    // clean.
                    ResetRecordingState();
                }

                SetControlEnabled(AlertApplyButton, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bs<string>(350484343u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(3040966738u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(949417063u), fileName));
                }

                SetProgressValue(progressBar, 0);
                SetControlText(bytesLabel, Module.bw<string>(1266035449u));
                SetControlText(speedLabel, Module.bw<string>(933747176u));
                SetControlText(percentLabel, Module.bw<string>(4170348049u));
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetRecordingState();
                }

                SetControlEnabled(AlertApplyButton, true);
            }

            // Checked on its own rather than as an else branch, so a cancelled download never
            // reaches the retry or success paths.
            if (!IsCancelled(e))
            {
                // A transfer counts as failed if it reported an error, or if a size was known and
                // the file on disk does not match it.
                if (e.Error != null || (totalBytes > 0 && GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(949417063u), fileName))) != totalBytes))
                {
                    // PageWidth starts at 0. The first failure moves it to 1 and the second to 2,
                    // each time retrying. The third failure reaches this branch, reports the error
                    // and resets the counter to 0.
                    if (PageWidth >= 2)
                    {
                        if (isBusy)
                        {
                            SetControlEnabled(AlertApplyButton, true);
                            logText = ConcatThreeStrings(logText, Module.bv<string>(739229680u), GetNewLine());
                            ClickButton(cancelButton2);
                        }
                        else
                        {
                            ShowMessageWithDefaultButton(Module.bt<string>(3204460088u), Module.bu<string>(2446970154u), MessageBoxButtons.OK,
                                MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }

                        // The counter is reset so that a later manual attempt again gets the full
                        // number of retries.
                        PageWidth = 0;
                        SetProgressValue(progressBar, 0);
                        SetControlText(bytesLabel, Module.bw<string>(1266035449u));
                        SetControlText(speedLabel, Module.bs<string>(3939600832u));
                        SetControlText(percentLabel, Module.bw<string>(4170348049u));
                        SetControlText(statusGroup, Module.bv<string>(1932182709u));
                        SetControlEnabled(AlertApplyButton, true);
                    }
                    else
                    {
                        PageWidth++;
                        // The working folder is removed before the retry so that a partial file
                        // from the failed attempt is not left behind.
                        if (DirectoryExists(ConcatText(GetStartupPath(), Module.bu<string>(2528094497u))))
                        {
                            DeleteDirectory(ConcatText(GetStartupPath(), Module.bw<string>(2314888588u)), true);
                        }

                        SetControlText(statusGroup, Module.bt<string>(2534155697u));
                        // The button must be enabled for ClickButton to fire its handlers, and it
                        // is then disabled again while the retry runs.
                        SetControlEnabled(AlertApplyButton, true);
                        ClickButton(AlertApplyButton);
                        SetControlEnabled(AlertApplyButton, false);
                    }
                }
                else
                {
                    SetControlText(statusGroup, Module.bu<string>(3224250427u));
                    // On success, ReadArchiveEntries runs off the UI thread and
                    // OnCompressCompleted3 handles its result, so the form stays responsive.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, ReadArchiveEntries);
                    AddRunWorkerCompletedHandler(worker, OnCompressCompleted3);
                    RunWorkerAsync(worker);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception during completion handling clears webClient and reports the failure
            // the same way the click handler does.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(AlertApplyButton, true);
                logText = ConcatThreeStrings(logText, Module.bv<string>(739229680u), GetNewLine());
                ClickButton(cancelButton2);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }

            SetControlEnabled(AlertApplyButton, true);
        }
    }
}
