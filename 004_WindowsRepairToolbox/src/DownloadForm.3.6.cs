/*
 * Handles a download started from a form button and the steps after it finishes. StartButtonClick
 * loads a config chosen by system bitness and prepares a folder under the startup path. It
 * creates, clears or reuses that folder depending on the target file, and asks the user when
 * needed. It then checks that sourceUrl2 can be fetched and starts an asynchronous WebClient
 * download. OnDownloadProgressChanged2 updates the labels and records totalBytes, and
 * OnDownloadCompleted2 either extracts the file on a background worker or starts a limited retry.
 * When isBusy2 is set, the code writes to logText and clicks cancelButton9 instead of showing most
 * dialogs.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Button34 is disabled while the work runs. It is re-enabled on every path that ends without
    /// starting a download, and stays disabled after a successful start until the completion
    /// handler runs.
    /// </summary>
    private void StartButtonClick(object sender, EventArgs e)
    {
        DialogResult overwriteChoice = default;
        DialogResult keepChoice = default;
        WebClient client = null;
        try
        {
            // This guard returns before Button34 is disabled, so a second click during a download
            // leaves the button as it was.
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bu<string>(501692383u), Module.bw<string>(371184013u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            SetControlEnabled(Button34, false);
            // Both branches follow the same ladder and differ only in the config they load and the
            // string keys they use. If the folder is missing, it is created. If the folder exists
            // but the target file does not, the folder is recreated. If CheckRemoteFile returns
            // false for the existing file, nothing is downloaded. Otherwise the folder is rebuilt,
            // either directly in busy mode or after asking the user.
            if (Is64BitSystem())
            {
                LoadConfig(Module.bz<string>(3129994089u));
                if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bv<string>(4226225778u))))
                {
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3119275450u)));
                }
                else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(636263200u), targetFolder)))
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1849970805u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bu<string>(1849970805u)));
                }
                else if (!CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1233769741u), targetFolder), sourceUrl2))
                {
                    // In busy mode the run is handed to cancelButton9. Outside busy mode, the
                    // installer is launched on the files already in the folder.
                    if (isBusy2)
                    {
                        SetControlEnabled(Button34, true);
                        ClickButton(cancelButton9);
                        return;
                    }
                    SetControlEnabled(Button34, true);
                    LaunchInstaller(CombinePaths(GetStartupPath(), Module.bz<string>(3119275450u)), targetFolder);
                    return;
                }
                else if (isBusy2)
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3119275450u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(10950200u)));
                }
                else
                {
                    // Yes clears and recreates the folder and then falls through to the download.
                    // No launches the installer on the existing contents. Cancel, which is also
                    // what closing the dialog returns, only re-enables the button.
                    overwriteChoice = ShowMessageWithOptions(JoinFourStrings(Module.bw<string>(196772682u), GetNewLine(), GetNewLine(), Module.bv<string>(817021572u)), Module.bz<string>(525364812u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (overwriteChoice == DialogResult.No)
                    {
                        SetControlEnabled(Button34, true);
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(10950200u)), targetFolder);
                        return;
                    }
                    if (overwriteChoice != DialogResult.Yes)
                    {
                        SetControlEnabled(Button34, true);
                        return;
                    }
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3119275450u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(4226225778u)));
                }
            }
            else
            {
                LoadConfig(Module.bz<string>(291692716u));
                if (!DirectoryExists(CombinePaths(GetStartupPath(), Module.bv<string>(4226225778u))))
                {
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(4226225778u)));
                }
                else if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(636263200u), targetFolder)))
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3119275450u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(2457966669u)));
                }
                else if (!CheckRemoteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1233769741u), targetFolder), sourceUrl2))
                {
                    if (isBusy2)
                    {
                        SetControlEnabled(Button34, true);
                        ClickButton(cancelButton9);
                        return;
                    }
                    SetControlEnabled(Button34, true);
                    LaunchInstaller(CombinePaths(GetStartupPath(), Module.bx<string>(10950200u)), targetFolder);
                    return;
                }
                else if (isBusy2)
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bv<string>(4226225778u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3119275450u)));
                }
                else
                {
                    // This has the same Yes/No/Cancel handling as the other branch's prompt: Yes
                    // rebuilds the folder and downloads, No launches the installer, and any other
                    // result only re-enables the button.
                    keepChoice = ShowMessageWithOptions(JoinFourStrings(Module.bz<string>(2024905291u), GetNewLine(), GetNewLine(), Module.bz<string>(1928437540u)), Module.bv<string>(3119600460u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (keepChoice == DialogResult.No)
                    {
                        SetControlEnabled(Button34, true);
                        LaunchInstaller(CombinePaths(GetStartupPath(), Module.bv<string>(4226225778u)), targetFolder);
                        return;
                    }
                    if (keepChoice != DialogResult.Yes)
                    {
                        SetControlEnabled(Button34, true);
                        return;
                    }
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bz<string>(3119275450u)), true);
                    EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(10950200u)));
                }
            }

            // The reachability check runs before any client is created, so a failure here leaves
            // webClient untouched.
            if (!TryFetchContent(sourceUrl2))
            {
                if (!isBusy2)
                {
                    ShowMessageFull(JoinFourStrings(Module.bx<string>(1414956571u), GetNewLine(), GetNewLine(), Module.bv<string>(2682645287u)), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bw<string>(1916037341u));
                    SetControlEnabled(Button34, true);
                    return;
                }
                SetControlEnabled(Button34, true);
                logText = JoinThreeStrings(logText, Module.bw<string>(1548519344u), GetNewLine());
                ClickButton(cancelButton9);
                SetControlEnabled(Button34, true);
                return;
            }

            // The webClient field marks a download in progress. OnDownloadCompleted2 sets it back
            // to null, and its retry path tests it to see whether a new download was started.
            webClient = client = CreateWebClient();
            try
            {
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(OnDownloadCompleted2));
                AddDownloadProgressHandler(webClient, new DownloadProgressChangedEventHandler(OnDownloadProgressChanged2));
                StartStopwatch(stopwatch);
                // The file is saved under the startup path as fileName2. The completion handler
                // measures a file with that name against totalBytes.
                StartDownloadFile(webClient, CreateUri(sourceUrl2), JoinThreeStrings(GetStartupPath(), Module.bv<string>(1486691717u), fileName2));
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
            // Clearing webClient on a failed start means the retry path in OnDownloadCompleted2
            // sees null and leaves Button34 enabled.
            webClient = null;
            if (isBusy2)
            {
                SetControlEnabled(Button34, true);
                logText = JoinThreeStrings(logText, Module.bx<string>(3062966085u), GetNewLine());
                ClickButton(cancelButton9);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            // The button is enabled in both branches; the busy branch has already done so before
            // clicking cancel.
            SetControlEnabled(Button34, true);
        }
    }

    private void OnDownloadProgressChanged2(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is shown in KB/s as bytes / 1024 / elapsed seconds. For example, 5,242,880 bytes
        // after 10 s gives 5120 / 10 = 512. If TotalSeconds is still 0, the double division yields
        // a non-finite value rather than throwing.
        speedLabel2.Text = string.Format(Module.bw<string>(1585910014u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(1096754646u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bw<string>(2071517950u);
        // Both sizes are shown in MB; for example, 3,145,728 bytes / 1024 / 1024 = 3.
        bytesLabel2.Text = string.Format(Module.bx<string>(3447892318u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bv<string>(354771150u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bu<string>(613955961u)));
        // totalBytes is overwritten on each progress event, so the completion check uses the last
        // reported size. When the server sends no length, WebClient reports -1, the size check
        // cannot match, and the retry path runs.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// The branches are tested in order: cancelled with no internet, cancelled, complete by size,
    /// out of retries, and retry.
    /// </summary>
    private void OnDownloadCompleted2(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            // Both cancellation branches delete the partial file, zero the progress bar, reset the
            // labels and re-enable Button34. They differ only in the message shown, which depends
            // on IsInternetAvailable.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bz<string>(591814608u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(1819484008u), fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1486691717u), fileName2));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bv<string>(2727453637u));
                SetControlText(speedLabel2, Module.bz<string>(977685612u));
                SetControlText(percentLabel2, Module.bx<string>(4014005381u));
                SetControlText(messageLabel, "");
                if (isBusy2)
                {
                    ResetDisplay();
                }
                SetControlEnabled(Button34, true);
            }
            else if (IsCancelled(e))
            {
                ShowMessage(Module.bu<string>(175133834u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1726921361u), fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(636263200u), fileName2));
                }
                SetProgressValue(progressBar2, 0);
                SetControlText(bytesLabel2, Module.bv<string>(2727453637u));
                SetControlText(speedLabel2, Module.bx<string>(3407628578u));
                SetControlText(percentLabel2, Module.bw<string>(3635302000u));
                SetControlText(messageLabel, "");
                if (isBusy2)
                {
                    ResetDisplay();
                }
                SetControlEnabled(Button34, true);
            }
            else if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bw<string>(1819484008u), fileName2))) == totalBytes)
            {
                if (!isBusy2)
                {
                    SetControlText(statusLabel, Module.bw<string>(3731855333u));
                }
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractBackup));
                AddWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnBackupCompleted));
                StartWorkerAsync(worker);
            }
            else if (counter2 >= 2)
            {
                if (!isBusy2)
                {
                    ShowMessageWithOptions(Module.bw<string>(1430194018u), Module.bx<string>(473983210u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    counter2 = 0;
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, Module.bu<string>(2042685920u));
                    SetControlText(speedLabel2, Module.bu<string>(4017749183u));
                    SetControlText(percentLabel2, Module.bu<string>(3292230584u));
                    SetControlText(messageLabel, "");
                    SetControlEnabled(Button34, true);
                }
                else
                {
                    SetControlEnabled(Button34, true);
                    SetControlText(messageLabel, "");
                    logText = JoinThreeStrings(logText, Module.bu<string>(1885807864u), GetNewLine());
                    ClickButton(cancelButton9);
                }
            }
            else
            {
                // For a retry, the folder is removed if it exists, and ClickButton is applied to
                // Button34 after re-enabling it, so StartButtonClick runs again.
                counter2++;
                if (DirectoryExists(CombinePaths(GetStartupPath(), Module.bu<string>(1849970805u))))
                {
                    DeleteDirectory(CombinePaths(GetStartupPath(), Module.bw<string>(2457966669u)), true);
                }
                SetControlText(messageLabel, Module.bw<string>(1529824009u));
                SetControlEnabled(Button34, true);
                ClickButton(Button34);
                // A non-null webClient after the click means a new download has started, so the
                // button is disabled again until that download completes.
                if (webClient != null)
                {
                    SetControlEnabled(Button34, false);
                }
            }
        }
        catch (Exception ex)
        {
            // An exception here clears webClient and is either logged and handed to cancelButton9
            // in busy mode, or shown to the user. Button34 is re-enabled in both cases.
            webClient = null;
            if (isBusy2)
            {
                logText = JoinThreeStrings(logText, Module.bw<string>(1548519344u), GetNewLine());
                ClickButton(cancelButton9);
            }
            else
            {
                ShowMessage(GetExceptionMessage(ex));
            }
            SetControlEnabled(Button34, true);
        }
    }
}
