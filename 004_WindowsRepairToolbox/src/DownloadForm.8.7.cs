/*
 * Downloads a file into the Downloads folder under the startup path and checks it before it is
 * processed. Form load chooses a path from operating-system checks, and StartDownload prepares the
 * folder and starts an asynchronous WebClient download. The progress handler updates the labels
 * and records the expected size in totalBytes. The completion handler compares the saved file's
 * length with that size: on a match it starts a background worker, on a mismatch it retries until
 * a counter reaches 2, and then it gives up. The fields webClient, stopwatch, totalBytes,
 * retryCount, isBusy and logText are shared, and a progress event must set totalBytes before
 * completion compares against it.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm
{
    /// <summary>
    /// Same shape as OnDownloadFinished, but SelectedRowIndex is the retry counter,
    /// PrintPreviewButton is the button it re-enables and clicks, and a matching size leads to
    /// ExtractSelectedWork.
    /// </summary>
    private void OnDownloadCompleted2(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // Stops the speed timer and clears webClient, so later code sees no download in
            // progress, whatever the outcome below.
            ResetStopwatch(stopwatch);
            webClient = null;
            // A cancelled download with no connection resets the counter and labels without
            // showing a message. A cancel with a connection is handled next, and only a download
            // that was not cancelled is checked for size.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                SelectedRowIndex = 0;
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "Downloading...");
                SetControlText(speedLabel2, "Verifying Hashes");
                SetControlText(percentLabel2, "Hashes Error");
                SetControlText(messageLabel, "");
                SetControlEnabled(PrintPreviewButton, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                // A cancel while online removes any partial file, so it is not mistaken for a
                // finished one next time.
                ShowMessage("Unable to verifiy hashes");
                if (FileExists(ConcatThreeStrings(GetStartupPath(), "\x07\x13\xE5\x18\x0CJ`b\x89u0yK;6k+U;\x0F%\x18\x13", fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), "\x07\x13\xE5\x18\x0CJ`b\x89u0yK;6k+U;\x0F%\x18\x13", fileName));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "Verifying Hashes");
                SetControlText(speedLabel2, "Verifying Hashes");
                SetControlText(percentLabel2, "Download Error");
                SetControlText(messageLabel, "");
                // In busy mode the recording state is reset as well, so the next run starts clean.
                if (isBusy)
                {
                    ResetRecordingState();
                }

                SetControlEnabled(PrintPreviewButton, true);
            }
            else if (!IsCancelled(e))
            {
                // totalBytes holds TotalBytesToReceive from the last progress event. If 5,242,880
                // bytes were announced and the file on disk has 5,242,880 bytes, the download
                // counts as complete.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), "+U<i;3X>2", fileName))) == totalBytes)
                {
                    SetControlText(statusLabel, "Installing...");
                    // Extraction runs on a BackgroundWorker so the form stays responsive, and
                    // ExtractSelectedCompleted continues once it ends.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractSelectedWork));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(ExtractSelectedCompleted));
                    RunWorkerAsync(worker);
                }
                else if (SelectedRowIndex >= 2)
                {
                    // In busy mode no dialog is shown: a line is appended to logText and
                    // cancelButton5 is clicked in code instead.
                    if (isBusy)
                    {
                        SetControlEnabled(PrintPreviewButton, true);
                        logText = ConcatThreeStrings(logText, "@\n0-V\"", GetNewLine());
                        ClickButton(cancelButton5);
                    }
                    else
                    {
                        ShowMessageWithDefaultButton("It seems that some parts weren't downloaded correctly, try running the download process again, if this problem persists contact us.", "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }

                    // Sets the counter back to zero and clears the progress display, so a new
                    // attempt gets its full number of retries.
                    SelectedRowIndex = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "Downloading...");
                    SetControlText(speedLabel2, "Verifying Hashes");
                    SetControlText(percentLabel2, "Hashes Error");
                    SetControlText(messageLabel, "");
                    SetControlEnabled(PrintPreviewButton, true);
                }
                else
                {
                    // Counts this retry, deletes the directory, and clicks PrintPreviewButton in
                    // code to start the download again. The button is enabled just before the
                    // click and disabled right after.
                    SelectedRowIndex++;
                    if (DirectoryExists(ConcatText(GetStartupPath(), "=_M0Pj")))
                    {
                        DeleteDirectory(ConcatText(GetStartupPath(), "OL>U"), true);
                    }

                    SetControlText(messageLabel, "Downloading...");
                    SetControlEnabled(PrintPreviewButton, true);
                    ClickButton(PrintPreviewButton);
                    SetControlEnabled(PrintPreviewButton, false);
                }
            }
        }
        catch (Exception ex)
        {
            // On any exception the client reference is dropped. Outside busy mode the user sees
            // the message; in busy mode the failure is logged and handled by clicking the button.
            webClient = null;
            if (!isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(PrintPreviewButton, true);
                logText = ConcatThreeStrings(logText, "@\n0-V\"", GetNewLine());
                ClickButton(cancelButton5);
            }

            if (isBusy)
            {
                ResetRecordingState();
            }
        }
    }

    /// <summary>
    /// When HasWebClient returns true, form load shows the administrator warning and stops.
    /// Otherwise IsWindowsXpOrLater picks between StartDownload and ApplyUpdate.
    /// </summary>
    private void HandleFormLoad(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton("Please run this program as Administrator.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            if (IsWindowsXpOrLater())
            {
                StartDownload();
            }
            else
            {
                ApplyUpdate();
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    /// <summary>
    /// Repeats the HasWebClient check, so calling this method directly also stops behind the same
    /// warning.
    /// </summary>
    private void StartDownload()
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton("Please run this program as Administrator.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // cancelButton5 stays disabled while the download is being set up. Each early return
            // and the exception handler enable it again.
            SetControlEnabled(cancelButton5, false);
            LoadConfigXml("Config.xml");
            // If the directory is missing it is created. If it exists and the target file from an
            // earlier run is already there, the user is asked what to do before anything is
            // overwritten.
            if (!DirectoryExists(ConcatText(GetStartupPath(), "1E/U\'[\t]\f\x0DBG\x03m")))
            {
                CreateDirectory(ConcatText(GetStartupPath(), "%Mm\x07\x0E\x04%p3F8@\x02\x0A"));
            }
            else if (FileExists(ConcatStrings(new string[] { GetStartupPath(), "\\Downloads\\", GetFileNameWithoutExtension(fileName), "\\", targetPath })))
            {
                DialogResult result = ShowMessageWithDefaultButton("During the installation is mandatory and suggested to have the right theme and a network configuration in place the tool recommends to be able to run correctly, this is the right moment to make any change that you might need, do you want to continue with the installation?\r\n\r\nPress 'Yes' to continue with the installation.\r\nPress 'No' if you want to continue the installation, yet make some modifications before.\r\nPress 'Cancel' to just close this dialog without any action.", "Confirmation", MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                // No launches targetPath from the earlier download's folder and returns without
                // downloading. Cancel, or any other result that is not Yes, just returns. Only Yes
                // continues.
                if (result == DialogResult.No)
                {
                    SetControlEnabled(cancelButton5, true);
                    LaunchProcess(ConcatThreeStrings(GetStartupPath(), "\tE'U?\x12\x07\bu)\x0F,\xF1|\x011", GetFileNameWithoutExtension(fileName)), targetPath);
                    return;
                }

                if (result != DialogResult.Yes)
                {
                    SetControlEnabled(cancelButton5, true);
                    return;
                }

                // A recursive delete followed by a create leaves an empty folder for the new
                // download.
                DeleteDirectory(ConcatText(GetStartupPath(), "1E/U\'[\t]\f\x0DBG\x03m"), true);
                CreateDirectory(ConcatText(GetStartupPath(), "1E/U\'[\t]\f\x0DBG\x03m"));
            }

            // If DownloadFile returns false, nothing is downloaded. Busy mode logs the failure and
            // clicks closeButton; otherwise the user gets an error dialog with a link.
            if (!DownloadFile(sourceUrl))
            {
                if (isBusy)
                {
                    SetControlEnabled(cancelButton5, true);
                    logText = ConcatThreeStrings(logText, "%UM1\x18\x0A\x18g#Kf\x20\x0170\x01h=\xF08\xF6\x08\xF1O!Q'Qu\x04$", GetNewLine());
                    ClickButton(closeButton);
                }
                else
                {
                    ShowMessageWithOptions(ConcatFourStrings("You need to have .NET 3.5 updated before running this program, please check the following link:", GetNewLine(), GetNewLine(), "http://www.softpedia.com/dyn/search.php?string=.net+framework+4.0&where=1"), "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions),
                        "http://www.softpedia.com/dyn/search.php?string=.net+framework+4.0&where=1");
                    SetControlEnabled(cancelButton5, true);
                }

                return;
            }

            WebClient client;
            // The client is stored in the field as well, and the completion handlers set that
            // field back to null.
            webClient = client = CreateWebClient();
            try
            {
                // Both handlers are attached before DownloadFileAsync is called, so no progress or
                // completion event can fire without them.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadFinished));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged2));
                // The stopwatch is started here because the progress handler divides the bytes
                // received by its elapsed seconds.
                StartStopwatch(stopwatch);
                // Saves to Downloads\fileName under the startup path, the same path that
                // OnDownloadFinished measures and deletes.
                DownloadFileAsync(webClient, CreateUri(sourceUrl), ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", fileName));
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
            // Clears the client reference. Busy mode logs and closes; otherwise the user sees the
            // message. In both cases cancelButton5 is enabled again.
            webClient = null;
            if (isBusy)
            {
                SetControlEnabled(cancelButton5, true);
                logText = ConcatThreeStrings(logText, "%UM1\x18\x0A\x18g#Kf\x20\x0170\x01h=\xF08\xF6\x08\xF1O!Q'Qu\x04$", GetNewLine());
                ClickButton(closeButton);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }

            SetControlEnabled(cancelButton5, true);
        }
    }

    /// <summary>
    /// Speed is bytes received / 1024 / elapsed seconds. For example, 2,048,000 bytes after 4
    /// seconds gives 2000 / 4 = "500.00 KB/s". Sizes use 1024 twice, so 10,485,760 bytes shows as
    /// "10.00 MB".
    /// </summary>
    private void OnDownloadProgressChanged2(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format("{0} KB/s", (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString("0.00"));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        bytesLabel2.Text = string.Format("{0} MB / {1} MB", (e.BytesReceived / 1024d / 1024d).ToString("0.00"), (e.TotalBytesToReceive / 1024d / 1024d).ToString("0.00"));
        // totalBytes is updated on every progress event. WebClient reports -1 when the server
        // sends no length, and then the size check on completion cannot match.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the download started in StartDownload. It chooses between cleanup
    /// after a cancel, a background archive test, a retry, or giving up.
    /// </summary>
    private void OnDownloadFinished(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            // A cancel without a connection tells the user why, deletes the partial file and
            // resets the display.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage("The download could not be completed because there is no internet connection.");
                if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", fileName));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "0 MB / 0 MB");
                SetControlText(speedLabel2, "Verifying Hashes");
                SetControlText(percentLabel2, "Hashes Error");
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetRecordingState();
                }

                SetControlEnabled(cancelButton5, true);
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                // A cancel with a connection also deletes the partial file, so a truncated archive
                // is never tested later.
                ShowMessage("The download was cancelled.");
                if (FileExists(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", fileName));
                }

                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, "Downloading...");
                SetControlText(speedLabel2, "Verifying Hashes");
                SetControlText(percentLabel2, "Installing...");
                SetControlText(messageLabel, "");
                if (isBusy)
                {
                    ResetRecordingState();
                }

                SetControlEnabled(cancelButton5, true);
            }
            else if (!IsCancelled(e))
            {
                // A file length equal to the announced total means the download is complete, so
                // the archive is tested next.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), "\\Downloads\\", fileName))) == totalBytes)
                {
                    SetControlText(statusLabel, "Testing archive...");
                    // TestArchiveWork runs on a background thread, and TestArchiveCompleted takes
                    // over when it finishes.
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(TestArchiveWork));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(TestArchiveCompleted));
                    RunWorkerAsync(worker);
                }
                else if (retryCount >= 2)
                {
                    if (isBusy)
                    {
                        SetControlEnabled(cancelButton5, true);
                        logText = ConcatThreeStrings(logText, "Download failed.", GetNewLine());
                        ClickButton(closeButton);
                    }
                    else
                    {
                        ShowMessageWithDefaultButton("It seems that some parts weren't downloaded correctly, try running the download process again, if this problem persists contact us.", "Error",
                            MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }

                    // Resets the counter and the labels, so a later manual start gets two retries
                    // again.
                    retryCount = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "Verifying Hashes");
                    SetControlText(speedLabel2, "0 KB/s");
                    SetControlText(percentLabel2, "0%");
                    SetControlText(messageLabel, "");
                    SetControlEnabled(cancelButton5, true);
                }
                else
                {
                    // Counts the retry and removes any Extracted folder left from an earlier
                    // attempt. It then clicks cancelButton5 in code while the button is briefly
                    // enabled, and disables it again afterwards.
                    retryCount++;
                    if (DirectoryExists(ConcatText(GetStartupPath(), "\\Extracted")))
                    {
                        DeleteDirectory(ConcatText(GetStartupPath(), "\\Extracted"), true);
                    }

                    SetControlText(messageLabel, "Downloading...");
                    SetControlEnabled(cancelButton5, true);
                    ClickButton(cancelButton5);
                    SetControlEnabled(cancelButton5, false);
                }
            }
        }
        catch (Exception ex)
        {
            // Busy mode logs "Download failed." and clicks closeButton; otherwise the exception
            // message is shown. cancelButton5 is enabled again either way.
            webClient = null;
            if (!isBusy)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(cancelButton5, true);
                logText = ConcatThreeStrings(logText, "Download failed.", GetNewLine());
                ClickButton(closeButton);
            }

            SetControlEnabled(cancelButton5, true);
        }
    }

    /// <summary>
    /// Chooses BeginDownload on a 64-bit operating system and RunDownload otherwise, and shows any
    /// exception as a message.
    /// </summary>
    private void ApplyUpdate()
    {
        try
        {
            if (Is64BitOperatingSystem())
            {
                BeginDownload();
            }
            else
            {
                RunDownload();
            }
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }
}
