/*
 * Downloads a tool file into a folder under the application's startup path, shows its progress,
 * and then launches the file or hands control to closeButton3. OnStartClicked7 picks a
 * configuration by OS bitness and decides whether to reuse, replace or fetch the file before
 * starting an asynchronous download on a new webClient. OnDownloadProgressChanged42 updates the
 * labels and records the expected size in totalBytes. OnDownloadCompleted46 compares the saved
 * file's length with that figure to launch, retry or give up. When isBusy is set, most outcomes go
 * to logText and a click on closeButton3 instead of message boxes.
 */
using System; using System.Collections.Generic; using System.Drawing; using System.Windows.Forms; using System.ComponentModel; using System.Runtime.InteropServices; using System.Diagnostics; using System.Text; using System.Globalization; using System.Management;

public partial class DownloadForm : Form {

    /// <summary>
    /// Runs when a download ends. webClient is cleared first so that OnStartClicked7's HasWebClient
    /// guard lets a new download start.
    /// </summary>
    private void OnDownloadCompleted46(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            SetControlEnabled(cancelButton8, true);
            // On a cancelled download the user is told whether the connection was lost, and any
            // partial file is removed before the labels are reset.
            if (IsDownloadCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessageBox(Module.br<string>(2935836958u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2592229519u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2592229519u), fileName));
                    }
                    if (isBusy)
                    {
                        ResetUi();
                    }
                }
                else if (IsInternetAvailable())
                {
                    ShowMessageBox(Module.bo<string>(2455714u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(777075307u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(2612917215u), fileName));
                    }
                    if (isBusy)
                    {
                        ResetUi();
                    }
                }
            }
            // These label and status resets run for both cancelled and finished downloads, before
            // the cancelled case returns at the next check.
            SetControlText(bytesLabel, Module.br<string>(2422875169u));
            SetControlText(speedLabel, Module.bp<string>(3926238014u));
            SetControlText(percentLabel, Module.bq<string>(1855218488u));
            if (!isBusy)
            {
                SetControlText(statusGroup, Module.bq<string>(681522029u));
            }
            else
            {
                SetControlText(statusGroup, Module.br<string>(2352264587u));
            }
            if (IsDownloadCancelled(e))
            {
                return;
            }
            // A download counts as complete only when the file on disk has exactly the byte count
            // last reported by the progress handler in totalBytes.
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2592229519u), fileName))) == totalBytes)
            {
                // Interactively the finished file is launched; with isBusy set, the form instead
                // clicks closeButton3.
                if (!isBusy)
                {
                    LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(1039971649u)), fileName);
                }
                else
                {
                    ClickButton(closeButton3);
                }
                return;
            }
            // An incomplete file is retried at most twice: retryCount55 goes 0→1 on the first
            // mismatch and 1→2 on the second, and a third mismatch falls through to the failure
            // path below.
            if (retryCount55 < 2)
            {
                retryCount55++;
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2592229519u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(777075307u), fileName));
                }
                SetControlText(statusGroup, Module.br<string>(1323791152u));
                // cancelButton8 is enabled just long enough for the programmatic click and then
                // disabled again.
                SetControlEnabled(cancelButton8, true);
                ClickButton(cancelButton8);
                SetControlEnabled(cancelButton8, false);
                return;
            }
            if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1300531357u), fileName)))
            {
                DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(777075307u), fileName));
            }
            // With isBusy set, the failure is appended to logText and the form closes through
            // closeButton3; otherwise a message box reports it.
            if (isBusy)
            {
                SetControlEnabled(cancelButton8, true);
                SetControlText(statusGroup, Module.bo<string>(2028345725u));
                logText = ConcatThreeStrings(logText, Module.bo<string>(611696851u), GetNewLine());
                ClickButton(closeButton3);
            }
            else
            {
                ShowMessageBox(Module.br<string>(1916564329u), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            // Resetting retryCount55 here gives the next download a fresh two-retry allowance.
            retryCount55 = 0;
            SetProgressValue(progressBar, 0);
            SetControlEnabled(cancelButton8, true);
            SetControlText(bytesLabel, Module.bq<string>(4008373805u));
            SetControlText(speedLabel, Module.bn<string>(992591537u));
            SetControlText(percentLabel, Module.bo<string>(714427400u));
            if (!isBusy)
            {
                SetControlText(statusGroup, Module.br<string>(738221537u));
            }
            else
            {
                SetControlText(statusGroup, Module.br<string>(2352264587u));
            }
        }
        catch (Exception ex)
        {
            // On an exception, the interactive path shows the message and resets the progress
            // display. The busy path only logs the error and closes through closeButton3.
            webClient = null;
            if (!isBusy)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount55 = 0;
                SetProgressValue(progressBar, 0);
                SetControlEnabled(cancelButton8, true);
                SetControlText(bytesLabel, Module.bo<string>(2494356615u));
                SetControlText(speedLabel, Module.br<string>(269765845u));
                SetControlText(percentLabel, Module.br<string>(4018017296u));
                SetControlText(statusGroup, Module.bn<string>(2625631269u));
            }
            else
            {
                SetControlEnabled(cancelButton8, true);
                logText = ConcatThreeStrings(logText, Module.bq<string>(3456030001u), GetNewLine());
                ClickButton(closeButton3);
            }
        }
    }

    /// <summary>
    /// Starts a download unless one is already running, or launches an existing copy when no new
    /// download is needed.
    /// </summary>
    private void OnStartClicked7(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                ShowMessageBox(Module.bp<string>(1579900957u), Module.bp<string>(520947131u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            InitializeDownload();
            // When isBusy and needsCleanup are both set, this click only resets the UI and clears
            // the flag. If ResetUi throws, the error is shown and the normal start continues.
            if (isBusy && needsCleanup)
            {
                try
                {
                    ResetUi();
                    needsCleanup = false;
                    return;
                }
                catch (Exception ex)
                {
                    ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            // startButton8 stays disabled while a download runs, and every early return below
            // re-enables it.
            SetControlEnabled(startButton8, false);
            // The configuration section loaded depends on OS bitness, and the folder checks that
            // follow use the same ladder in both branches.
            if (Is64BitOperatingSystem())
            {
                LoadConfigFields(Module.bp<string>(931131096u));
                // Missing folder: create it and download. Folder without the file: delete it
                // recursively, recreate it and download.
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(774121620u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(774121620u)));
                }
                else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(1681567091u), fileName)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(399695486u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(774121620u)));
                }
                else if (IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(2140608676u), fileName), downloadUrl))
                {
                    DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.bq<string>(4042403819u), GetNewLine(), GetNewLine(), Module.bq<string>(2743704626u)), Module.bo<string>(3012302718u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(startButton8, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bq<string>(774121620u)), fileName);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton8, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(698897589u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bn<string>(399695486u)));
                }
                else
                {
                    // If the local file is current, it is launched and nothing is downloaded.
                    SetControlEnabled(startButton8, true);
                    LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(506543548u)), fileName);
                    return;
                }
            }
            else
            {
                LoadConfigFields(Module.bq<string>(1527888557u));
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bn<string>(399695486u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(698897589u)));
                }
                else if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4102600267u), fileName)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(698897589u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(506543548u)));
                }
                else if (!IsRemoteFileNewer(ConcatThreeStrings(GetStartupPath(), Module.br<string>(3717779271u), fileName), downloadUrl))
                {
                    SetControlEnabled(startButton8, true);
                    LaunchFile(ConcatStrings(GetStartupPath(), Module.bo<string>(1869272796u)), fileName);
                    return;
                }
                else
                {
                    DialogResult answer = ShowMessageBox(ConcatFourStrings(Module.br<string>(1396951591u), GetNewLine(), GetNewLine(), Module.bq<string>(2743704626u)), Module.bo<string>(3012302718u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        SetControlEnabled(startButton8, true);
                        LaunchFile(ConcatStrings(GetStartupPath(), Module.bn<string>(399695486u)), fileName);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        SetControlEnabled(startButton8, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(1869272796u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(506543548u)));
                }
            }
            // A false result from DownloadFile stops the start here and reports the error with the
            // extended message box.
            if (!DownloadFile(downloadUrl))
            {
                ShowMessageBoxFull(ConcatFourStrings(Module.bp<string>(2502291622u), GetNewLine(), GetNewLine(), Module.bq<string>(4053747157u)), Module.br<string>(3418093859u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bq<string>(3236800805u));
                SetControlEnabled(startButton8, true);
                return;
            }
            System.Net.WebClient client = webClient = CreateWebClient();
            try
            {
                // Both handlers are attached and the stopwatch started before the asynchronous
                // download begins, so the first progress event already has an elapsed time to
                // compute speed from.
                AddDownloadFileCompletedHandler(webClient, new AsyncCompletedEventHandler(StartDownload));
                AddDownloadProgressHandler(webClient, new System.Net.DownloadProgressChangedEventHandler(OnDownloadProgressChanged42));
                StartStopwatch(stopwatch);
                StartFileDownload(webClient, CreateUri(downloadUrl), ConcatStrings(GetStartupPath(), Module.bo<string>(1823758354u)));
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
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(startButton8, true);
        }
    }

    /// <summary>
    /// Updates the speed, byte and percentage displays on each progress event and keeps totalBytes
    /// current for the completion check.
    /// </summary>
    private void OnDownloadProgressChanged42(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received ÷ 1024 ÷ elapsed seconds. For example, 2,097,152 bytes after 4 s
        // gives 2048 / 4 = 512 KB/s. Because this is double division, zero elapsed time yields
        // infinity rather than an exception.
        speedLabel.Text = string.Format(Module.bn<string>(3960945674u), (GetBytesReceived(e) / 1024.0 / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bp<string>(3671370869u)));
        // ProgressPercentage goes straight into the bar, which relies on the bar's range covering
        // 0–100.
        progressBar.Value = e.ProgressPercentage;
        // Both sizes are shown in megabytes. For example, 5,242,880 bytes / 1024 / 1024 = 5.0.
        bytesLabel.Text = string.Format(Module.bn<string>(3932904995u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.br<string>(4006765944u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(4006765944u)));
        totalBytes = e.TotalBytesToReceive;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bo<string>(4159853616u);
    }
}
