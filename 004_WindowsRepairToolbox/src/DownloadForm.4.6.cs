/*
 * Downloads one file from sourceUrl2 into the downloads folder under the startup path, saved under
 * the name in targetFolder, then launches it. OnDownloadClick2 first checks for a running
 * download, prepares the folder, may reuse an existing file and then starts an asynchronous
 * WebClient download. OnDownloadProgressChanged3 updates the labels and stores totalBytes.
 * OnDownloadCompleted3 compares the saved file's length with totalBytes and either launches the
 * installer or retries through cancelButton9, counting retries in counter3. When isBusy2 is set,
 * results are appended to logText and Button35 is clicked instead of showing dialogs.
 */
using System;

using System.ComponentModel;

using System.Net;

using System.Windows.Forms;



public partial class DownloadForm : Form

{

    private void OnDownloadClick2(object sender, EventArgs e)

    {

        try

        {

            if (IsDownloading())

            {

                ShowMessageWithOptions("A download is already in progress, please wait until it has finished.", "Download in progress",

                                       MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                return;

            }



            // cancelButton9 stays disabled while a download is being prepared; every exit path
            // below turns it back on except the one that launches the installer straight away.
            SetControlEnabled(cancelButton9, false);

            LoadConfig("config");



            // The folder check has three outcomes. If the folder is missing, it is created and a
            // fresh download follows. If the folder and file both exist, the existing file is
            // checked and no download starts. If the folder exists without the file, it is wiped
            // and recreated before downloading.
            if (!DirectoryExists(CombinePaths(GetStartupPath(), "downloads")))

            {

                EnsureDirectory(CombinePaths(GetStartupPath(), "downloads"));

            }

            else if (FileExists(JoinThreeStrings(GetStartupPath(), "\\downloads\\", targetFolder)))

            {

                // When CheckRemoteFile returns true, the interactive path shows the download error
                // and the isBusy2 path launches the existing file. When it returns false, the file
                // is launched only outside isBusy2 mode.
                if (CheckRemoteFile(JoinThreeStrings(GetStartupPath(), "\\downloads\\", targetFolder), sourceUrl2))

                {

                    if (!isBusy2)

                    {

                        ShowMessageFull(JoinFourStrings("The file could not be downloaded.", GetNewLine(), GetNewLine(),

                                                        "Please check your internet connection and try again."),

                                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "");

                        SetControlEnabled(cancelButton9, true);

                        return;

                    }



                    SetControlEnabled(cancelButton9, true);

                    LaunchInstaller(CombinePaths(GetStartupPath(), "downloads"), targetFolder);

                    return;

                }



                if (!isBusy2)

                {

                    logText = JoinThreeStrings(logText, "Download step finished.", GetNewLine());

                    LaunchInstaller(CombinePaths(GetStartupPath(), "downloads"), targetFolder);

                    return;

                }



                SetControlEnabled(cancelButton9, true);

                return;

            }

            else

            {

                DeleteDirectory(CombinePaths(GetStartupPath(), "downloads"), true);

                EnsureDirectory(CombinePaths(GetStartupPath(), "downloads"));

            }



            // If TryFetchContent fails, no download starts: interactive users get the connection
            // error, while isBusy2 mode logs the step as finished and moves on through Button35.
            if (!TryFetchContent(sourceUrl2))

            {

                if (!isBusy2)

                {

                    ShowMessageFull(JoinFourStrings("The file could not be downloaded.", GetNewLine(), GetNewLine(),

                                                    "Please check your internet connection and try again."),

                                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, "");

                    SetControlEnabled(cancelButton9, true);

                    return;

                }



                SetControlEnabled(cancelButton9, true);

                logText = JoinThreeStrings(logText, "Download step finished.", GetNewLine());

                ClickButton(Button35);

                return;

            }



            // The client is also stored in the webClient field so the completion and exception
            // paths can clear it.
            WebClient client = webClient = CreateWebClient();

            try

            {

                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted3));

                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged3));

                // The stopwatch must be running before the first progress event, because the speed
                // label divides by its elapsed seconds.
                StartStopwatch(stopwatch);

                StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), "\\downloads\\", targetFolder));

            }

            finally

            {

                if (client != null)

                {

                    DisposeResource(client);

                }

            }

        }

        catch (Exception Ex)

        {

            // Any exception during setup is reported the same way as a failed download: as a
            // dialog in interactive mode, or logged with Button35 clicked when isBusy2 is set.
            webClient = null;

            if (!isBusy2)

            {

                ShowMessage(GetExceptionMessage(Ex));

            }

            else

            {

                logText = JoinThreeStrings(logText, "Download failed.", GetNewLine());

                ClickButton(Button35);

            }

            SetControlEnabled(cancelButton9, true);

        }

    }



    private void OnDownloadProgressChanged3(object sender, System.Net.DownloadProgressChangedEventArgs e)

    {

        // Speed is BytesReceived divided by 1024 and then by the stopwatch's elapsed seconds,
        // shown with two decimals.
        speedLabel2.Text = string.Format("{0} MB/s",

                                         (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).

                                             ToString("0.00"));



        progressBar2.Value = e.ProgressPercentage;

        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";

        // Byte counts are divided by 1024 twice, so 5,242,880 bytes received out of 10,485,760
        // shows "5.00 MB / 10.00 MB".
        bytesLabel2.Text = string.Format("{0} MB / {1} MB",

                                         ((e.BytesReceived / 1024d) / 1024d).ToString("0.00"),

                                         ((e.TotalBytesToReceive / 1024d) / 1024d).ToString("0.00"));

        // totalBytes keeps the last reported size; the completion handler compares the saved
        // file's length against it.
        totalBytes = e.TotalBytesToReceive;

    }



    private void OnDownloadCompleted3(object sender, System.ComponentModel.AsyncCompletedEventArgs e)

    {

        try

        {

            webClient = null;

            ResetStopwatch(stopwatch);

            SetProgressValue(progressBar2, 0);

            SetControlEnabled(cancelButton9, true);



            if (!IsCancelled(e))

            {

                SetControlText(bytesLabel2, "Completed");

                SetControlText(speedLabel2, "");

                SetControlText(percentLabel2, "Completed");

                SetControlText(messageLabel, "");



                // A download counts as complete only when the file on disk has exactly totalBytes
                // bytes; any other length falls through to the retry logic.
                if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), "\\downloads\\", targetFolder))) == totalBytes)

                {

                    SetControlEnabled(cancelButton9, true);

                    if (!isBusy2)

                    {

                        LaunchInstaller(CombinePaths(GetStartupPath(), "downloads"), targetFolder);

                    }

                    else

                    {

                        ClickButton(Button35);

                    }

                    return;

                }



                // counter3 limits retries: at 0 or 1 it is incremented and the download restarts,
                // and at 2 or more the download is abandoned. Starting from 0, that allows two
                // retries after the first attempt.
                if (counter3 >= 2)

                {

                    if (!isBusy2)

                    {

                        ShowMessageWithOptions("The downloaded file is incomplete.", "Error", MessageBoxButtons.OK,

                                               MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                        // Only the interactive path resets counter3 here; the isBusy2 path leaves
                        // it at its current value.
                        counter3 = 0;

                        SetProgressValue(progressBar2, 0);

                        SetControlEnabled(cancelButton9, true);

                        SetControlText(bytesLabel2, "");

                        SetControlText(speedLabel2, "");

                        SetControlText(percentLabel2, "");

                        SetControlText(messageLabel, "");

                    }

                    else

                    {

                        SetControlEnabled(cancelButton9, true);

                        SetControlText(messageLabel, "");

                        logText = JoinThreeStrings(logText, "Download failed.", GetNewLine());

                        ClickButton(Button35);

                    }

                    return;

                }



                counter3++;

                if (DirectoryExists(CombinePaths(GetStartupPath(), "downloads")))

                {

                    // The retry wipes the whole downloads folder. It then triggers cancelButton9
                    // programmatically, enabling it only for that click and disabling it again
                    // while the new attempt runs.
                    DeleteDirectory(CombinePaths(GetStartupPath(), "downloads"), true);

                    SetControlText(messageLabel, "Retrying download...");

                    SetControlEnabled(cancelButton9, true);

                    ClickButton(cancelButton9);

                    SetControlEnabled(cancelButton9, false);

                    return;

                }

            }



            // Execution reaches here when the download was cancelled, or when the size check
            // failed and the downloads folder no longer exists. Both branches delete any partial
            // file and reset the display; only the lost-connection branch warns the user first.
            if (!IsInternetAvailable())

            {

                ShowMessage("The internet connection was lost.");

                if (FileExists(JoinThreeStrings(GetStartupPath(), "\\downloads\\", targetFolder)))

                {

                    DeleteFile(JoinThreeStrings(GetStartupPath(), "\\downloads\\", targetFolder));

                }

                ResetDisplay();

            }

            else

            {

                if (FileExists(JoinThreeStrings(GetStartupPath(), "\\downloads\\", targetFolder)))

                {

                    DeleteFile(JoinThreeStrings(GetStartupPath(), "\\downloads\\", targetFolder));

                }

                ResetDisplay();

            }

        }

        catch (Exception Ex)

        {

            webClient = null;

            if (!isBusy2)

            {

                ShowMessage(GetExceptionMessage(Ex));

            }

            else

            {

                logText = JoinThreeStrings(logText, "Download failed.", GetNewLine());

                ClickButton(Button35);

            }

            SetControlEnabled(cancelButton9, true);

        }

    }

}
