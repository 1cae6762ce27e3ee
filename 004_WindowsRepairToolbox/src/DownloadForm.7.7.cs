/*
 * Downloads a tool archive into a folder under the application's startup path, shows progress
 * while it runs, and on completion either retries, reports failure or starts extraction on a
 * background worker. Both click handlers follow the same order: stop if a client is already
 * active, ask whether to reuse or replace an existing download, probe the source, then start an
 * asynchronous file download on a client stored in the shared webClient field. The progress
 * handlers update the speed, percent and size labels and store totalBytes, which the completion
 * handler compares with the saved file's length. When isBusy is set, failures are appended to
 * logText and another button is clicked instead of showing a dialog, and ScrollPosition counts
 * retry attempts.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.ComponentModel;

public partial class DownloadForm : Form
{

    /// <summary>
    /// Starts a download and disables ToolButtonThirteen while it runs. Each early return and the
    /// catch block enable the button again; once the asynchronous download has started,
    /// OnDownloadCompleted takes over the button state.
    /// </summary>
    private void StartButtonClick2(object sender, EventArgs e)
    {
        DialogResult answer = default(DialogResult);
        try
        {
            // When HasWebClient reports true, only a message is shown and nothing else changes, so
            // a second download does not replace the shared webClient field.
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton("C", "5", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(ToolButtonThirteen, false);
            LoadConfigXml("settings");
            // If the folder exists but the target file does not, execution falls through to the
            // download without clearing the folder.
            if (DirectoryExists(ConcatText(GetStartupPath(), "aw")))
            {
                if (FileExists(ConcatThreeStrings(GetStartupPath(), "ax", targetPath)))
                {
                    answer = ShowMessageWithDefaultButton("The tool is already downloaded. Download it again?", "Download", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    // No launches the existing tool and returns. Yes deletes and recreates the
                    // folder, then goes on to download. Cancel, or any other result, enables the
                    // button again and returns without downloading.
                    if (answer != DialogResult.No)
                    {
                        if (answer == DialogResult.Yes)
                        {
                            DeleteDirectory(ConcatText(GetStartupPath(), "aw"), true);
                            CreateDirectory(ConcatText(GetStartupPath(), "aw"));
                        }
                        else
                        {
                            SetControlEnabled(ToolButtonThirteen, true);
                            return;
                        }
                    }
                    else
                    {
                        SetControlEnabled(ToolButtonThirteen, true);
                        LaunchProcess(ConcatText(GetStartupPath(), "aw"), targetPath);
                        return;
                    }
                }
            }
            else
            {
                CreateDirectory(ConcatText(GetStartupPath(), "aw"));
            }

            // The source is probed before any client is created. On failure the folder created
            // above is left in place.
            if (!DownloadWithHeader(sourceUrl, "http://jz/j"))
            {
                // With isBusy set, the failure goes to logText and PrintPreviewButton is clicked;
                // otherwise a dialog is shown.
                if (isBusy)
                {
                    SetControlEnabled(ToolButtonThirteen, true);
                    logText = ConcatThreeStrings(logText, "Download not available.", GetNewLine());
                    ClickButton(PrintPreviewButton);
                }
                else
                {
                    ShowMessageWithOptions(ConcatFourStrings("The download is not available.", GetNewLine(), GetNewLine(), "Please try again later."), "Download", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "https://tools.example/");
                    SetControlEnabled(ToolButtonThirteen, true);
                }
                return;
            }

            // The client is assigned both to the local variable and to the shared field, which
            // HasWebClient and the completion handler rely on.
            using (WebClient client = webClient = CreateWebClient())
            {
                AddNameValue(GetWebHeaders(webClient), "Accept", "*/*");
                AddNameValue(GetWebHeaders(webClient), "User-Agent", userAgent);
                AddNameValue(GetWebHeaders(webClient), "Referer", "https://tools.example/");
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged));
                // The stopwatch starts before the download so the progress handler divides by the
                // time elapsed since this point.
                StartStopwatch(stopwatch);
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted));
                // The destination (startup path + "ax" + fileName) is the same path the completion
                // handler measures and deletes.
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), "ax", fileName));
            }
        }
        catch (Exception ex)
        {
            // Clearing the field means a later click is not blocked by the HasWebClient guard.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(ToolButtonThirteen, true);
                logText = ConcatThreeStrings(logText, "Download failed.", GetNewLine());
                ClickButton(PrintPreviewButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(ToolButtonThirteen, true);
            }
        }
    }

    private void OnDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is MiB received divided by elapsed seconds. For example, 5,242,880 bytes after 2 s
        // gives 5 / 2 = "2.50 MB/s".
        speedLabel2.Text = string.Format("{0} MB/s", (GetBytesReceived(e) / 1024d / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString("n2"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        // Both sizes are shown in MiB with two decimals. For example, 1,572,864 bytes is shown as
        // "1.50".
        bytesLabel2.Text = string.Format("{0} MB / {1} MB",
        (e.BytesReceived / 1024d / 1024d).ToString("0.00"),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        // The completion handler compares the file length with the last value stored here.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Handles the end of the download in one of three ways: a cancellation, a size mismatch that
    /// is retried or reported, or a complete file that is passed to extraction.
    /// </summary>
    private void OnDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The stopwatch and webClient are cleared first so a retry started below passes the
            // HasWebClient guard.
            ResetStopwatch(stopwatch);
            webClient = null;
            // A cancellation with no connection resets the UI silently. A cancellation with a
            // connection shows a message and also deletes the partial file.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                SetControlText(percentLabel2, "");
                ScrollPosition = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
                SetControlEnabled(ToolButtonThirteen, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage("The download was cancelled.");
                if (FileExists(ConcatThreeStrings(GetStartupPath(), "ax", fileName)))
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), "ax", fileName));
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "");
                SetControlText(speedLabel2, "");
                SetControlText(percentLabel2, "");
                SetControlText(messageLabel, "");
                // The button is enabled again only if the download folder still exists.
                if (DirectoryExists(ConcatText(GetStartupPath(), "aw")))
                    SetControlEnabled(ToolButtonThirteen, true);
            }
            else if (!IsCancelled(e))
            {
                // A length that differs from the reported total counts as an incomplete download.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), "ax", fileName))) != totalBytes)
                {
                    // ScrollPosition counts retries. The first mismatch moves it from 0 to 1 and
                    // retries, and the second moves it from 1 to 2 and retries. The third
                    // mismatch, at 2, reports failure and resets it to 0, so there are three
                    // attempts in all.
                    if (ScrollPosition >= 2)
                    {
                        if (isBusy)
                        {
                            SetControlEnabled(ToolButtonThirteen, true);
                            logText = ConcatThreeStrings(logText, "Download failed.", GetNewLine());
                            ClickButton(PrintPreviewButton);
                        }
                        else
                        {
                            ShowMessageWithDefaultButton("The download is incomplete.", "Download", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                        }
                        ScrollPosition = 0;
                        SetProgressValue(progressBar2, 0);
                        SetControlText(bytesLabel2, "");
                        SetControlText(speedLabel2, "");
                        SetControlText(percentLabel2, "");
                        SetControlText(messageLabel, "");
                        SetControlEnabled(ToolButtonThirteen, true);
                    }
                    else
                    {
                        // Before retrying, the folder is deleted so the next attempt starts from a
                        // fresh folder.
                        ScrollPosition++;
                        if (DirectoryExists(ConcatText(GetStartupPath(), "aw")))
                            DeleteDirectory(ConcatText(GetStartupPath(), "aw"), true);
                        SetControlText(messageLabel, "Retrying download...");
                        // The button is enabled just long enough for ClickButton to trigger it,
                        // then disabled again while the retried download runs.
                        SetControlEnabled(ToolButtonThirteen, true);
                        ClickButton(ToolButtonThirteen);
                        SetControlEnabled(ToolButtonThirteen, false);
                    }
                }
                else
                {
                    SetControlText(statusLabel, "Extracting...");
                    // Extraction runs on a BackgroundWorker: ExtractAllWork does the work and
                    // ExtractAllCompleted handles the result.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractAllWork));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(ExtractAllCompleted));
                    RunWorkerAsync(worker);
                }
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(ToolButtonThirteen, true);
        }
    }

    /// <summary>
    /// Follows the same steps as StartButtonClick2, with these differences: it uses
    /// PrintPreviewButton as the button it disables and enables, DownloadFile as the probe, and
    /// cancelButton5 as the isBusy follow-up. It attaches OnDownloadCompleted2 and
    /// OnDownloadProgressUpdated, and adds no request headers.
    /// </summary>
    private void CancelButtonClick(object sender, EventArgs e)
    {
        DialogResult answer = default(DialogResult);
        try
        {
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton("C", "5", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(PrintPreviewButton, false);
            LoadConfigXml("settings");
            if (DirectoryExists(ConcatText(GetStartupPath(), "aw")))
            {
                if (FileExists(ConcatThreeStrings(GetStartupPath(), "ax", targetPath)))
                {
                    answer = ShowMessageWithDefaultButton("The tool is already downloaded. Download it again?", "Download", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer != DialogResult.No)
                    {
                        if (answer == DialogResult.Yes)
                        {
                            DeleteDirectory(ConcatText(GetStartupPath(), "aw"), true);
                            CreateDirectory(ConcatText(GetStartupPath(), "aw"));
                        }
                        else
                        {
                            SetControlEnabled(PrintPreviewButton, true);
                            return;
                        }
                    }
                    else
                    {
                        SetControlEnabled(PrintPreviewButton, true);
                        LaunchProcess(ConcatText(GetStartupPath(), "aw"), targetPath);
                        return;
                    }
                }
            }
            else
            {
                CreateDirectory(ConcatText(GetStartupPath(), "aw"));
            }

            if (!DownloadFile(sourceUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(PrintPreviewButton, true);
                    logText = ConcatThreeStrings(logText, "Download not available.", GetNewLine());
                    ClickButton(cancelButton5);
                }
                else
                {
                    ShowMessageWithOptions(ConcatFourStrings("The download is not available.", GetNewLine(), GetNewLine(), "Please try again later."), "Download", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "https://tools.example/");
                    SetControlEnabled(PrintPreviewButton, true);
                }
                return;
            }

            using (WebClient client = webClient = CreateWebClient())
            {
                // Handlers are attached before DownloadFileAsync, because its events can fire only
                // after that call.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted2));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressUpdated));
                StartStopwatch(stopwatch);
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), "ax", fileName));
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (!isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                logText = ConcatThreeStrings(logText, "Download failed.", GetNewLine());
                ClickButton(cancelButton5);
            }
            // Unlike the first handler's catch block, the button is enabled again in both the
            // isBusy and dialog branches.
            SetControlEnabled(PrintPreviewButton, true);
        }
    }

    /// <summary>
    /// Uses the same calculations as OnDownloadProgressChanged and writes to the same labels and
    /// totalBytes field. For example, 10,485,760 of 20,971,520 bytes is shown as "10.00 MB / 20.00
    /// MB".
    /// </summary>
    private void OnDownloadProgressUpdated(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format("{0} MB/s", (GetBytesReceived(e) / 1024d / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString("n2"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        bytesLabel2.Text = string.Format("{0} MB / {1} MB",
        (e.BytesReceived / 1024d / 1024d).ToString("0.00"),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        totalBytes = e.TotalBytesToReceive;
    }
}
