/*
 * Downloads a file for the current OS bitness into an x64 or x86 folder under the startup path,
 * shows live progress, checks the result and then launches it. The click handler checks for an
 * existing copy and a failed pre-check, then starts an asynchronous WebClient download wired to
 * the progress and completion handlers below. The completion handler compares the file's length
 * with the total size saved by the progress handler and retries incomplete downloads by clicking
 * LinkShareButton again. When isBusy is set, failures add a line to logText and click
 * SettingsApplyButton instead of showing a dialog.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    #region Sub Download
    /// <summary>
    /// Starts a download unless one is already running; LinkShareButton stays disabled from here
    /// until the download ends or an exit path enables it again.
    /// </summary>
    private void OnDownloadClick2(object sender, EventArgs e)
    {
        DialogResult mboxresult;
        try
        {
            // Refuses a second download while one is running, so only one set of handlers and one
            // stopwatch timing are active at a time.
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton("A download is already running, please wait for it to finish.", "Download in Progress", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(LinkShareButton, false);
            // The 64-bit and 32-bit branches match apart from the config section name and the
            // folder, x64 or x86, that is checked and launched from.
            if (Is64BitOperatingSystem())
            {
                LoadConfigXml("Prepare64");
                if (FileExists(ConcatThreeStrings(GetStartupPath(), @"\x64\", targetPath)))
                {
                    // Yes falls through to a fresh download, No runs the existing copy, and Cancel
                    // or closing the dialog only re-enables the button.
                    mboxresult = ShowMessageWithDefaultButton("This file has already been downloaded.\n\nYes = download it again, No = launch the existing file.", "File Exists", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (mboxresult == DialogResult.No)
                    {
                        SetControlEnabled(LinkShareButton, true);
                        LaunchProcess(ConcatText(GetStartupPath(), @"\x64\"), targetPath);
                        return;
                    }
                    if (mboxresult != DialogResult.Yes)
                    {
                        SetControlEnabled(LinkShareButton, true);
                        return;
                    }
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), @"\Downloads\", targetPath));
                }
                // A false result from DownloadFile ends the attempt before any WebClient is
                // created.
                if (!DownloadFile(sourceUrl))
                {
                    // With isBusy set, no dialog is shown; the failure goes into logText and
                    // SettingsApplyButton is clicked so the next step can run.
                    if (isBusy)
                    {
                        SetControlEnabled(LinkShareButton, true);
                        logText = ConcatThreeStrings(logText, "Download Appears to have Failed...", GetNewLine());
                        ClickButton(SettingsApplyButton);
                        return;
                    }
                    ShowMessageWithOptions(ConcatFourStrings("Download Appears to have Failed...", GetNewLine(), GetNewLine(), "Please check your internet connection and try again."), "Error Occured", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "Error Occured");
                    SetControlEnabled(LinkShareButton, true);
                    return;
                }
            }
            else
            {
                LoadConfigXml("Prepare32");
                if (FileExists(ConcatThreeStrings(GetStartupPath(), @"\x86\", targetPath)))
                {
                    mboxresult = ShowMessageWithDefaultButton("This file has already been downloaded.\n\nYes = download it again, No = launch the existing file.", "File Exists", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (mboxresult == DialogResult.No)
                    {
                        SetControlEnabled(LinkShareButton, true);
                        LaunchProcess(ConcatText(GetStartupPath(), @"\x86\"), targetPath);
                        return;
                    }
                    if (mboxresult != DialogResult.Yes)
                    {
                        SetControlEnabled(LinkShareButton, true);
                        return;
                    }
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), @"\Downloads\", targetPath));
                }
                if (!DownloadFile(sourceUrl))
                {
                    if (isBusy)
                    {
                        SetControlEnabled(LinkShareButton, true);
                        logText = ConcatThreeStrings(logText, "Download Appears to have Failed...", GetNewLine());
                        ClickButton(SettingsApplyButton);
                        return;
                    }
                    ShowMessageWithOptions(ConcatFourStrings("Download Appears to have Failed...", GetNewLine(), GetNewLine(), "Please check your internet connection and try again."), "Error Occured", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "Error Occured");
                    SetControlEnabled(LinkShareButton, true);
                    return;
                }
            }
            // Makes sure defaultFolder exists before the file is written.
            if (!DirectoryExists(defaultFolder))
            {
                CreateDirectory(defaultFolder);
            }
            // On a 32-bit OS the file is saved under x86; otherwise it falls through to the x64
            // branch below.
            if (!Is64BitOperatingSystem())
            {
                LoadConfigXml("Download32");
                // webClient is assigned before the download starts; the completion handler sets it
                // back to null.
                webClient = CreateWebClient();
                using (webClient)
                {
                    // Handlers are attached before DownloadFileAsync so no progress or completion
                    // event is missed.
                    AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted22));
                    AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged21));
                    // The stopwatch is started just before the request so the progress handler can
                    // work out speed from elapsed time.
                    StartStopwatch(stopwatch);
                    DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), @"\x86\", targetPath));
                }
                return;
            }
            LoadConfigXml("Download64");
            webClient = CreateWebClient();
            using (webClient)
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted22));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged21));
                StartStopwatch(stopwatch);
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), @"\x64\", targetPath));
            }
        }
        catch (Exception ex)
        {
            // Clears webClient after any exception during setup, then reports through logText or a
            // message box depending on isBusy.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(LinkShareButton, true);
                logText = ConcatThreeStrings(logText, "Download Appears to have Failed...", GetNewLine());
                ClickButton(SettingsApplyButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(LinkShareButton, true);
        }
    }
    #endregion
    #region Sub DLProgress
    /// <summary>
    /// Updates the labels and progress bar on each progress event and saves the expected size for
    /// the completion check.
    /// </summary>
    private void OnDownloadProgressChanged21(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by elapsed seconds, shown with two decimals;
        // for example 2,097,152 bytes after 4 seconds shows 512.00.
        speedLabel.Text = string.Format("Download Speed: {0} MB/s", (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString("0.00"));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + "%";
        // Sizes are bytes divided by 1024 twice, so 5,242,880 bytes shows as 5.00.
        bytesLabel.Text = string.Format("{0} MB of {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        // totalBytes keeps the last reported total; the completion handler compares the saved
        // file's length with it.
        totalBytes = e.TotalBytesToReceive;
    }
    #endregion
    #region Sub DLComplete
    /// <summary>
    /// Handles the end of a download: cleans up after a cancel or error, launches or hands off a
    /// complete file, or retries an incomplete one.
    /// </summary>
    private void OnDownloadCompleted22(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Clears webClient and resets the stopwatch and progress bar before checking the
            // outcome, so every path below starts from the same state.
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            SetControlEnabled(LinkShareButton, true);
            // A cancelled or failed download removes any partial copy from all three folders and
            // clears the labels.
            if (IsCancelled(e))
            {
                ResetRecordingState();
                // The message depends on whether an internet connection can be found at this
                // point.
                if (!IsInternetAvailable())
                {
                    ShowMessage("No internet connection was found.");
                }
                else
                {
                    ShowMessage("You Cancelled the Download or we failed to Download.");
                }
                if (FileExists(ConcatThreeStrings(GetStartupPath(), @"\Downloads\", targetPath)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), @"\Downloads\", targetPath));
                }
                if (FileExists(ConcatThreeStrings(GetStartupPath(), @"\x86\", targetPath)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), @"\x86\", targetPath));
                }
                if (FileExists(ConcatThreeStrings(GetStartupPath(), @"\x64\", targetPath)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), @"\x64\", targetPath));
                }
                SetControlText(bytesLabel, "");
                SetControlText(speedLabel, "");
                SetControlText(percentLabel, "");
                SetControlText(statusGroup, "Download Cancelled or Failed...");
                // With isBusy set, the failure is logged and control passes on through
                // SettingsApplyButton.
                if (isBusy)
                {
                    logText = ConcatThreeStrings(logText, "Download Cancelled or Failed...", GetNewLine());
                    ClickButton(SettingsApplyButton);
                }
                return;
            }
            SetControlText(bytesLabel, "");
            SetControlText(speedLabel, "");
            SetControlText(percentLabel, "");
            SetControlText(statusGroup, "Download Complete");
            // The download counts as complete only when the file in the bitness folder is exactly
            // totalBytes long.
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Is64BitOperatingSystem() ? @"\x64\" : @"\x86\", targetPath))) == totalBytes)
            {
                LoadConfigXml("Verify");
                // If an x86 copy exists, it is launched from x86; otherwise the x64 copy is
                // launched after loading the Launch config.
                if (FileExists(ConcatThreeStrings(GetStartupPath(), @"\x86\", targetPath)))
                {
                    if (isBusy)
                    {
                        ClickButton(SettingsApplyButton);
                    }
                    else
                    {
                        LaunchProcess(ConcatText(GetStartupPath(), @"\x86\"), targetPath);
                    }
                }
                else
                {
                    LoadConfigXml("Launch");
                    if (!isBusy)
                    {
                        LaunchProcess(ConcatText(GetStartupPath(), @"\x64\"), targetPath);
                    }
                    else
                    {
                        ClickButton(SettingsApplyButton);
                    }
                }
            }
            else if (NextIndex >= 2)
            {
                if (isBusy)
                {
                    SetControlEnabled(LinkShareButton, true);
                    logText = ConcatThreeStrings(logText, "Download Appears to have Failed...", GetNewLine());
                    ClickButton(SettingsApplyButton);
                    ResetRecordingState();
                }
                else
                {
                    ShowMessageWithDefaultButton("Automatic DL Attempted Twice, the download is still incomplete.", "Error Occured", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    // NextIndex is reset only on this interactive path, so the next manual
                    // download gets two fresh retries.
                    NextIndex = 0;
                    SetProgressValue(progressBar, 0);
                    SetControlEnabled(LinkShareButton, true);
                    SetControlText(bytesLabel, "");
                    SetControlText(speedLabel, "");
                    SetControlText(percentLabel, "");
                    SetControlText(statusGroup, "Download Appears to have Failed...");
                }
            }
            else
            {
                // Deletes the short file before retrying so that the click handler does not find
                // an existing copy and show its dialog.
                NextIndex++;
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Is64BitOperatingSystem() ? @"\x64\" : @"\x86\", targetPath)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Is64BitOperatingSystem() ? @"\x64\" : @"\x86\", targetPath));
                }
                SetControlText(statusGroup, "The download is incomplete, We'll Download again shortly...");
                // LinkShareButton is enabled just before the programmatic click and disabled again
                // right after it.
                SetControlEnabled(LinkShareButton, true);
                ClickButton(LinkShareButton);
                SetControlEnabled(LinkShareButton, false);
            }
        }
        catch (Exception ex)
        {
            // Any exception during completion handling clears webClient and reports through
            // logText or a message box, the same way the click handler does.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(LinkShareButton, true);
                logText = ConcatThreeStrings(logText, "Download Appears to have Failed...", GetNewLine());
                ClickButton(SettingsApplyButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(LinkShareButton, true);
        }
    }
    #endregion
}
