/*
 * Handles the download form's button and WebClient events. One handler starts an external process
 * except on Windows XP or 2000. Two others each download sourceUrl2 with an asynchronous
 * WebClient, either into a folder under the startup path for installation or into a folder the
 * user picks. Both downloads share webClient, stopwatch, totalBytes, progressBar2 and the speed,
 * percent and byte labels, and each first returns with a warning while IsDownloading is true. The
 * progress handlers store the expected size in totalBytes, which OnDownloadCompleted24 later
 * compares with the file on disk to decide between retrying, reporting failure and launching the
 * installer.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Refuses with an information box on Windows XP or 2000. Otherwise it starts a process from
    /// two looked-up strings, and any exception is shown as a plain message.
    /// </summary>
    private void OnStartClick4(object sender, EventArgs e)
    {
        try
        {
            if (IsWindowsXp() || IsWindows2000())
            {
                ShowMessageWithOptions(Module.bu<string>(728789791u), Module.bu<string>(3755202819u), MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                return;
            }

            StartProcessWithArgs(Module.bz<string>(1935920407u), Module.bv<string>(785944175u));
        }
        catch (Exception ex)
        {
            ShowMessage(GetExceptionMessage(ex));
        }
    }

    /// <summary>
    /// Starts the installer download. Button110 is disabled after the IsDownloading guard and is
    /// re-enabled on every later early return and in the catch block. A successful start leaves it
    /// disabled until OnDownloadCompleted24 enables it again.
    /// </summary>
    private void BeginDownload2(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bu<string>(501692383u), Module.bu<string>(443548085u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(Button110, false);
            LoadConfig(Module.bz<string>(4281164386u));

            // The folder state decides what happens next. A missing folder is created, and a
            // folder without the file is wiped and recreated. When the file is present, only a
            // true result from CheckRemoteFileWithHeader leads on to a new download.
            if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bw<string>(3430124089u))))
            {
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(3797642086u), targetFolder)))
                {
                    if (CheckRemoteFileWithHeader(JoinThreeStrings(GetStartupPath(), Module.bu<string>(388701422u), targetFolder), sourceUrl2, Module.bz<string>(1367832540u)))
                    {
                        if (!isBusy2)
                        {
                            // Yes wipes and recreates the folder and continues to the download. No
                            // launches the installer already on disk, and any other answer, such
                            // as Cancel, only re-enables the button.
                            DialogResult answer = ShowMessageWithOptions(JoinFourStrings(Module.bw<string>(196772682u), GetNewLine(), GetNewLine(), Module.bw<string>(2461043327u)), Module.bx<string>(2441298818u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (answer == DialogResult.No)
                            {
                                SetControlEnabled(Button110, true);
                                LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(1346395262u)), targetFolder);
                                return;
                            }

                            if (answer != DialogResult.Yes)
                            {
                                SetControlEnabled(Button110, true);
                                return;
                            }

                            DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(3430124089u)), true);
                            EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(3430124089u)));
                        }
                        else
                        {
                            // With isBusy2 set, the folder is cleared without asking, as though
                            // Yes had been chosen.
                            DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(3886476001u)), true);
                            EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(3886476001u)));
                        }
                    }
                    else if (!isBusy2)
                    {
                        SetControlEnabled(Button110, true);
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(2386510860u)), targetFolder);
                        return;
                    }
                    else
                    {
                        SetControlEnabled(Button110, true);
                        ClickButton(cancelButton);
                        return;
                    }
                }
                else
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(1345183206u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(1345183206u)));
                }
            }
            else
            {
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(3886476001u)));
            }

            // TryDownloadToFile is called before the WebClient is built. A false result stops here
            // with an error box, or with isBusy2 set, with a line appended to logText and a cancel
            // click.
            if (!TryDownloadToFile(sourceUrl2, Module.bz<string>(1367832540u)))
            {
                if (!isBusy2)
                {
                    ShowMessageFull(JoinFourStrings(Module.bx<string>(1414956571u), GetNewLine(), GetNewLine(), Module.bx<string>(1198347407u)), Module.bv<string>(3632729828u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0, Module.bx<string>(3599264466u));
                    SetControlEnabled(Button110, true);
                }
                else
                {
                    SetControlEnabled(Button110, true);
                    logText = JoinThreeStrings(logText, Module.bx<string>(3589198531u), GetNewLine());
                    ClickButton(cancelButton);
                }

                return;
            }

            WebClient client = CreateWebClient();
            webClient = client;
            try
            {
                // One header carries userAgent, and the names and values of the other two come
                // from looked-up strings.
                AddNameValue(GetClientHeaders(webClient), Module.bu<string>(4236069172u), Module.bz<string>(4276888462u));
                AddNameValue(GetClientHeaders(webClient), Module.bx<string>(1515615921u), userAgent);
                AddNameValue(GetClientHeaders(webClient), Module.bx<string>(282730445u), Module.bw<string>(1882194103u));
                // The handlers are attached before the stopwatch and the transfer start, so the
                // speed figure in HandleDownloadProgress2 measures only this transfer.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted24));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(HandleDownloadProgress2));
                StartStopwatch(stopwatch);
                StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bx<string>(4225773139u), targetFolder));
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (Exception ex)
        {
            // webClient is cleared so the field no longer refers to a client whose setup failed.
            // With isBusy2 set, the error goes to logText instead of a message box.
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(ex));
                SetControlEnabled(Button110, true);
            }
            else
            {
                SetControlEnabled(Button110, true);
                logText = JoinThreeStrings(logText, Module.bu<string>(2184579390u), GetNewLine());
                ClickButton(cancelButton);
            }
        }
    }

    /// <summary>
    /// Updates the installer download's labels. Speed is bytes / 1024 / elapsed seconds, so
    /// 2,048,000 bytes after 4 s gives 500 kilobytes per second. Sizes are bytes / 1024 / 1024, so
    /// 5,242,880 bytes shows as 5. The division is done in double, so a zero elapsed time gives
    /// Infinity rather than an exception.
    /// </summary>
    private void HandleDownloadProgress2(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bz<string>(3494427815u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(886395230u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bw<string>(2071517950u);
        bytesLabel2.Text = string.Format(Module.bw<string>(1953428011u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bz<string>(2016324614u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bz<string>(2016324614u)));
        // totalBytes keeps the last reported TotalBytesToReceive, which OnDownloadCompleted24
        // compares with the saved file's length.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Runs when the installer download ends. It resets webClient, the stopwatch, the progress bar
    /// and Button110, handles cancellation, and then checks the file size against totalBytes.
    /// </summary>
    private void OnDownloadCompleted24(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(Button110, true);

            // For a cancelled transfer, the message depends on IsInternetAvailable, and any
            // partial file at the target path is deleted. With isBusy2 set, ResetDisplay is also
            // called.
            if (IsCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    ShowMessage(Module.bw<string>(346335362u));
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(2092328859u), targetFolder)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1335676623u), targetFolder));
                    }
                }
                else
                {
                    ShowMessage(Module.bw<string>(1682463347u));
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(388701422u), targetFolder)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1335676623u), targetFolder));
                    }
                }

                if (isBusy2)
                {
                    ResetDisplay();
                }
            }

            // The labels are reset for both cancelled and finished downloads. The second
            // IsCancelled test then stops a cancelled run before the size check.
            SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
            SetControlText(speedLabel2, Module.bv<string>(2976502188u));
            SetControlText(percentLabel2, Module.bu<string>(3292230584u));
            SetControlText(messageLabel, "");

            if (IsCancelled(e))
            {
                return;
            }

            // A length that differs from totalBytes counts as an incomplete download. counter29
            // allows two automatic retries: starting from 0 it goes to 1 and then 2, each time
            // removing the folder and clicking Button110. A third mismatch falls through to the
            // error branches.
            if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bu<string>(388701422u), targetFolder))) != totalBytes)
            {
                if (counter29 < 2)
                {
                    counter29++;
                    if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bw<string>(3430124089u))))
                    {
                        DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(3886476001u)), true);
                    }

                    SetControlText(messageLabel, Module.bw<string>(2501981429u));
                    SetControlEnabled(Button110, true);
                    ClickButton(Button110);
                }
                else if (!isBusy2)
                {
                    ShowMessageWithOptions(Module.bx<string>(3357298903u), Module.bv<string>(3632729828u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    // counter29 goes back to 0 here, so a later manual attempt gets its own two
                    // retries.
                    counter29 = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bz<string>(2412914257u));
                    SetControlText(speedLabel2, Module.bu<string>(4017749183u));
                    SetControlText(percentLabel2, Module.bu<string>(3292230584u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(Button110, true);
                }
                else
                {
                    SetControlEnabled(Button110, true);
                    SetControlText(messageLabel, "");
                    logText = JoinThreeStrings(logText, Module.bz<string>(4141822079u), GetNewLine());
                    ClickButton(cancelButton);
                }
            }
            else
            {
                // A matching size finishes the run. cancelButton is clicked when isBusy2 is set;
                // otherwise the installer is launched from the download folder.
                SetControlEnabled(Button110, true);
                if (isBusy2)
                {
                    ClickButton(cancelButton);
                }
                else
                {
                    LaunchInstaller(CombinePaths(GetStartupPath(), Module.bw<string>(3430124089u)), targetFolder);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (!isBusy2)
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            else
            {
                SetControlEnabled(Button110, true);
                logText = JoinThreeStrings(logText, Module.bz<string>(4141822079u), GetNewLine());
                ClickButton(cancelButton);
            }

            // Button110 is re-enabled after either branch, so an error in this handler never
            // leaves it disabled.
            SetControlEnabled(Button110, true);
        }
    }

    /// <summary>
    /// Downloads the same sourceUrl2 into a folder chosen with FolderBrowserDialog1, guarding
    /// Button71 the way BeginDownload2 guards Button110. Unlike that path, it sets no request
    /// headers and reports through OnDownloadFinished and HandleFileProgress.
    /// </summary>
    private void OnChooseFolderClick(object sender, EventArgs e)
    {
        try
        {
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bz<string>(3160012044u), Module.bv<string>(694737714u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            SetControlEnabled(Button71, false);
            LoadConfig(Module.bx<string>(2326115250u));

            DialogResult result = ShowDialogBox(FolderBrowserDialog1);
            // Cancel restores Button71 and the labels and returns. A result other than OK or
            // Cancel falls through with fileName3 left at its previous value.
            if (result == DialogResult.OK)
            {
                fileName3 = GetSelectedPath(FolderBrowserDialog1);
            }
            else if (result == DialogResult.Cancel)
            {
                SetControlEnabled(Button71, true);
                SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
                SetControlText(speedLabel2, Module.bx<string>(3407628578u));
                SetControlText(percentLabel2, Module.bx<string>(4014005381u));
                SetControlText(messageLabel, "");
                return;
            }

            // TryFetchContent must succeed before the WebClient is created. On failure, Button71
            // is re-enabled and nothing is downloaded.
            if (!TryFetchContent(sourceUrl2))
            {
                ShowMessageFull(JoinFourStrings(Module.bw<string>(906724638u), GetNewLine(), GetNewLine(), Module.bu<string>(3869648546u)), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0, Module.bx<string>(476787036u));
                SetControlEnabled(Button71, true);
                return;
            }

            WebClient client = CreateWebClient();
            webClient = client;
            try
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadFinished));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(HandleFileProgress));
                StartStopwatch(stopwatch);
                StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(fileName3, Module.bz<string>(2477226091u), targetFolder));
            }
            finally
            {
                if (client != null)
                {
                    DisposeResource(client);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetControlEnabled(Button71, true);
        }
    }

    /// <summary>
    /// Uses the same speed and size arithmetic as HandleDownloadProgress2 with different format
    /// strings. It writes the same totalBytes, progressBar2 and labels, so both downloads report
    /// through one shared display.
    /// </summary>
    private void HandleFileProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bu<string>(578118902u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(886395230u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1737066491u);
        bytesLabel2.Text = string.Format(Module.bv<string>(1849062456u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bu<string>(613955961u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bx<string>(365678628u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
