/*
 * Handles the end of the closeButton2 download, opening a link, and the NotifyDismissButton flow.
 * That flow checks a folder under the startup path, downloads an archive with a WebClient, reports
 * progress, and hands a complete archive to a BackgroundWorker for unpacking. Both completion
 * handlers count a file as finished only when its length equals totalBytes, a field set from
 * progress events. Otherwise they retry by clicking the starting button again, giving up after the
 * third short download. Retry counters, webClient, downloadTimer and isBusy are form fields shared
 * by these handlers. When isBusy is set, failures go to logText and cancelButton10 is clicked
 * instead of showing dialogs.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnCloseButton2DownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The client reference, timer and progress bar are cleared first. That way every path
            // below, including the early return for cancellation, leaves no download state behind.
            this.webClient = null;
            ResetStopwatch(this.downloadTimer);
            SetProgressValue(this.progressBar, 0);
            SetControlEnabled(this.closeButton2, true);
            // Cancellation without a connection and plain cancellation differ only in the message
            // text and icon. Both remove the partially written file and, in isBusy mode, return
            // the form to its idle state.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bp<string>(2930243915U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(1111568483u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(1111568483u)));
                }
                if (this.isBusy)
                {
                    this.ShowIdleState();
                }
            }
            else if (IsCancelled(e))
            {
                ShowMessageBox(Module.bp<string>(3008729859u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatStrings(GetStartupPath(), Module.br<string>(1111568483u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.br<string>(1111568483u)));
                }
                if (this.isBusy)
                {
                    this.ShowIdleState();
                }
            }
            // The labels are reset on every completion, whatever the outcome, before the result is
            // judged.
            SetControlText(this.sizeLabel, Module.bq<string>(124780922U));
            SetControlText(this.speedLabel, Module.bq<string>(1867163510U));
            SetControlText(this.percentLabel, Module.br<string>(2712800484U));
            if (this.isBusy)
            {
                SetControlText(this.statusGroup, Module.bn<string>(2232367590u));
            }
            else
            {
                SetControlText(this.statusGroup, Module.bq<string>(1946652226u));
            }
            // A cancelled download stops here, so the size check and the retry logic below apply
            // only to downloads that ended without cancellation.
            if (IsCancelled(e))
            {
                return;
            }
            // Completeness is a byte-for-byte length match against totalBytes, the
            // TotalBytesToReceive from the last progress event. For example, 10,485,760 bytes on
            // disk against 10,485,760 expected succeeds, while 9,000,000 falls into the retry
            // branches.
            if (GetFileLength(CreateFileInfo(ConcatStrings(GetStartupPath(), Module.bn<string>(4128880825u)))) == this.totalBytes)
            {
                this.closeButton2Retries = 0;
                if (!this.isBusy)
                {
                    this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bn<string>(375847614U)), Module.bq<string>(1718519315U));
                }
                else
                {
                    // In isBusy mode the installer is not launched here; clicking cancelButton10
                    // passes control on to that button's handler instead.
                    ClickButton(this.cancelButton10);
                }
            }
            else if (this.closeButton2Retries >= 2)
            {
                // Reached on the third short download. The first two take the counter from 0 to 1
                // and from 1 to 2, so up to three attempts are made before the file is removed.
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(1114626948u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bq<string>(1114626948u)));
                }
                // Outside isBusy the user gets an error box; in isBusy mode the failure is
                // appended to logText and the sequence moves on through cancelButton10.
                if (!this.isBusy)
                {
                    ShowMessageBox(Module.br<string>(2398058921U), Module.bq<string>(2494976450U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SetControlEnabled(this.closeButton2, true);
                    SetControlText(this.statusGroup, Module.bo<string>(2406516433u));
                    this.logText = ConcatThreeStrings(this.logText, Module.bn<string>(3400918507u), GetNewLine());
                    ClickButton(this.cancelButton10);
                }
                // The counter is reset so that a later manual start gets a fresh set of three
                // attempts.
                this.closeButton2Retries = 0;
                SetProgressValue(this.progressBar, 0);
                SetControlEnabled(this.closeButton2, true);
                SetControlText(this.sizeLabel, Module.bp<string>(2680720866u));
                SetControlText(this.speedLabel, Module.br<string>(2350961781u));
                SetControlText(this.percentLabel, Module.bo<string>(4093824365u));
                if (this.isBusy)
                {
                    SetControlText(this.statusGroup, Module.bn<string>(2232367590u));
                }
                else
                {
                    SetControlText(this.statusGroup, Module.bp<string>(1768833274U));
                }
            }
            else
            {
                // Counts this attempt and removes the short file. It then enables and clicks
                // closeButton2 so its handler starts another download. The button is disabled
                // again only if IsDownloading reports that a download is now running.
                this.closeButton2Retries++;
                if (FileExists(ConcatStrings(GetStartupPath(), Module.bp<string>(3658401288u))))
                {
                    DeleteFile(ConcatStrings(GetStartupPath(), Module.bn<string>(4128880825u)));
                }
                SetControlText(this.statusGroup, Module.bq<string>(220093423U));
                SetControlEnabled(this.closeButton2, true);
                ClickButton(this.closeButton2);
                if (this.IsDownloading())
                {
                    SetControlEnabled(this.closeButton2, false);
                }
            }
        }
        catch (Exception ex)
        {
            // On any exception the client reference is dropped. isBusy mode logs the failure and
            // moves on; otherwise the message is shown and the UI is reset to its idle texts.
            this.webClient = null;
            if (this.isBusy)
            {
                SetControlEnabled(this.closeButton2, true);
                this.logText = ConcatThreeStrings(this.logText, Module.bq<string>(2894656479u), GetNewLine());
                ClickButton(this.cancelButton10);
            }
            else
            {
                ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.closeButton2Retries = 0;
                SetProgressValue(this.progressBar, 0);
                SetControlEnabled(this.closeButton2, true);
                SetControlText(this.sizeLabel, Module.bn<string>(2653990523u));
                SetControlText(this.speedLabel, Module.bq<string>(1867163510u));
                SetControlText(this.percentLabel, Module.br<string>(2712800484u));
                SetControlText(this.statusGroup, Module.bp<string>(1768833274u));
            }
        }
    }

    private void OpenDownloadLink(object sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            // Any exception from loading the configuration or starting the process is shown in an
            // error box instead of escaping the event handler.
            this.LoadConfig(Module.bp<string>(3820347630u));
            StartProcessFromPath(this.downloadUrl2);
        }
        catch (Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
        }
    }

    private void OnNotifyDismissButtonClick(object sender, EventArgs e)
    {
        try
        {
            // Only one download may run at a time, so a click during a running download is refused
            // with a warning.
            if (this.IsDownloading())
            {
                ShowMessageBox(Module.bq<string>(4211849875u), Module.bq<string>(3859934073u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            else
            {
                this.PauseDuringRunAll();
            }
            // A pending stop request in isBusy mode consumes this click: the form goes idle, the
            // flag is cleared and nothing is downloaded. If going idle throws, the error is shown
            // and execution continues into the normal path below.
            if (this.isBusy)
            {
                if (this.runAllStopRequested)
                {
                    try
                    {
                        this.ShowIdleState();
                        this.runAllStopRequested = false;
                        return;
                    }
                    catch (Exception ex)
                    {
                        ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                }
            }
            try
            {
                // Ends every running process with the configured name before any files are
                // touched. Errors while listing or killing are ignored so that they cannot stop
                // the flow.
                Process[] processes = GetProcessesByName(Module.br<string>(2843858783u));
                for (int i = 0; i < processes.Length; i++)
                {
                    TryKillProcess(processes[i]);
                }
            }
            catch (Exception)
            {
            }
            // The button stays disabled while checking and downloading, and each early return
            // below re-enables it.
            SetControlEnabled(this.NotifyDismissButton, false);
            this.LoadConfig(Module.bo<string>(3723723580u));
            // If the folder exists but lacks fileName2, it is replaced by an empty one and a
            // download follows. If the file exists and IsDownloadNeeded reports an update, the
            // user is asked. If the file is current, it is launched directly. A missing folder is
            // simply created.
            if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bp<string>(2252000853u))))
            {
                if (!FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1651991504u), this.fileName2)))
                {
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bo<string>(2145687437u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1867404612u)));
                }
                else if (this.IsDownloadNeeded(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(1651991504u), this.fileName2), this.downloadUrl2))
                {
                    // Yes clears the folder and downloads again, and No launches the copy already
                    // on disk. Cancel, or closing the dialog (which a YesNoCancel box reports as
                    // Cancel), changes nothing.
                    DialogResult dialogResult = ShowMessageBox(ConcatFourStrings(Module.br<string>(3698382211u), GetNewLine(), GetNewLine(), Module.bq<string>(2361508181u)), Module.bq<string>(1551306061u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult == DialogResult.No)
                    {
                        SetControlEnabled(this.NotifyDismissButton, true);
                        this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.bp<string>(3970066310u)), this.fileName2);
                        return;
                    }
                    if (dialogResult != DialogResult.Yes)
                    {
                        SetControlEnabled(this.NotifyDismissButton, true);
                        return;
                    }
                    DeleteDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1867404612u)), true);
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(197838359u)));
                }
                else
                {
                    SetControlEnabled(this.NotifyDismissButton, true);
                    this.LaunchInstaller(ConcatStrings(GetStartupPath(), Module.br<string>(3132181725u)), this.fileName2);
                    return;
                }
            }
            else
            {
                CreateDirectory(ConcatStrings(GetStartupPath(), Module.br<string>(1867404612u)));
            }
            // Reachability is checked before any WebClient is created, so an unreachable address
            // only shows an error and re-enables the button.
            if (!TryFetchContent(this.downloadUrl2))
            {
                ShowMessageBoxFull(ConcatFourStrings(Module.bn<string>(2489110383u), GetNewLine(), GetNewLine(), Module.bq<string>(3121632706u)), Module.bp<string>(561600378u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(2242910090u));
                SetControlEnabled(this.NotifyDismissButton, true);
                return;
            }
            // The handlers are attached before StartFileDownload so that no progress or completion
            // event is missed. The archive is written to archiveName under the startup path, the
            // same name the completion handler checks.
            WebClient client = CreateWebClient();
            this.webClient = client;
            try
            {
                AddDownloadFileCompletedHandler(this.webClient, new AsyncCompletedEventHandler(this.OnNotifyDismissButtonDownloadCompleted));
                AddDownloadProgressHandler(this.webClient, new DownloadProgressChangedEventHandler(this.OnNotifyDismissButtonDownloadProgress));
                StartStopwatch(this.downloadTimer);
                StartFileDownload(this.webClient, CreateUri(this.downloadUrl2), ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4126131547u), this.archiveName));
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
            this.webClient = null;
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(this.NotifyDismissButton, true);
        }
    }

    private void OnNotifyDismissButtonDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes divided by 1024 over elapsed seconds. For example, 2,097,152 bytes after
        // 4 seconds gives 2048 / 4 = 512. At zero elapsed time the double division yields Infinity
        // or NaN rather than throwing.
        this.speedLabel.Text = string.Format(Module.bp<string>(2446169685u), (GetBytesReceived(e) / 1024.0 / GetElapsed(this.downloadTimer).TotalSeconds).ToString(Module.bo<string>(900979836u)));
        this.progressBar.Value = e.ProgressPercentage;
        this.percentLabel.Text = e.ProgressPercentage.ToString() + Module.bp<string>(889609371u);
        // Both sizes are divided by 1024 twice, so 5,242,880 received bytes shows as 5 before
        // formatting.
        this.sizeLabel.Text = string.Format(Module.bq<string>(3831679636u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(1571479037u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(1571479037u)));
        // Each event overwrites totalBytes, and the completion handler compares the file on disk
        // against the last value stored here.
        this.totalBytes = e.TotalBytesToReceive;
    }

    private void OnNotifyDismissButtonDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // The timer and client reference are cleared before the outcome is judged, so every
            // branch starts from a stopped download.
            ResetStopwatch(this.downloadTimer);
            this.webClient = null;
            // Each cancellation branch deletes the partial archive, resets the bar and labels, and
            // re-enables the button; only the message and icon differ.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBox(Module.bq<string>(1107038985u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(9221059u), this.archiveName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4126131547u), this.archiveName));
                }
                SetProgressValue(this.progressBar, 0);
                SetControlText(this.sizeLabel, Module.bn<string>(2653990523u));
                SetControlText(this.speedLabel, Module.bp<string>(3118066190u));
                SetControlText(this.percentLabel, Module.bq<string>(2505309687u));
                SetControlText(this.statusGroup, Module.bn<string>(3219466003u));
                SetControlEnabled(this.NotifyDismissButton, true);
            }
            else if (IsCancelled(e))
            {
                ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(3299891766u), this.archiveName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(3299891766u), this.archiveName));
                }
                SetProgressValue(this.progressBar, 0);
                SetControlText(this.sizeLabel, Module.bq<string>(124780922u));
                SetControlText(this.speedLabel, Module.br<string>(2350961781u));
                SetControlText(this.percentLabel, Module.bn<string>(2861317474u));
                SetControlText(this.statusGroup, Module.bp<string>(1768833274u));
                SetControlEnabled(this.NotifyDismissButton, true);
            }
            else if (!IsCancelled(e))
            {
                // A complete archive is unpacked on a BackgroundWorker, off the UI thread.
                // UnpackNotifyDismissButtonArchive does the work, and
                // OnNotifyDismissButtonUnpacked runs when it finishes.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2819021288u), this.archiveName))) == this.totalBytes)
                {
                    this.NotifyDismissButtonRetries = 0;
                    SetControlText(this.statusGroup, Module.br<string>(2109735979u));
                    BackgroundWorker worker = CreateBackgroundWorker();
                    AddDoWorkHandler(worker, new DoWorkEventHandler(this.UnpackNotifyDismissButtonArchive));
                    AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(this.OnNotifyDismissButtonUnpacked));
                    RunWorkerAsync(worker);
                }
                else if (this.NotifyDismissButtonRetries >= 2)
                {
                    // Reached on the third short download, as in the closeButton2 handler. The
                    // folder is removed, the user is told, the counter is reset and the UI returns
                    // to idle.
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(197838359u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(197838359u)), true);
                    }
                    ShowMessageBox(Module.bq<string>(368737618u), Module.br<string>(4177446361u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.NotifyDismissButtonRetries = 0;
                    SetProgressValue(this.progressBar, 0);
                    SetControlText(this.sizeLabel, Module.bo<string>(278914302u));
                    SetControlText(this.speedLabel, Module.bp<string>(3118066190u));
                    SetControlText(this.percentLabel, Module.bp<string>(1649964981u));
                    SetControlText(this.statusGroup, Module.bn<string>(3219466003u));
                    SetControlEnabled(this.NotifyDismissButton, true);
                }
                else
                {
                    // Counts this attempt and clears the folder before clicking
                    // NotifyDismissButton again to restart the whole flow. The button is disabled
                    // afterwards only if a new download is running.
                    this.NotifyDismissButtonRetries++;
                    if (DirectoryExists(ConcatStrings(GetStartupPath(), Module.bq<string>(197838359u))))
                    {
                        DeleteDirectory(ConcatStrings(GetStartupPath(), Module.bq<string>(197838359u)), true);
                    }
                    SetControlText(this.statusGroup, Module.bn<string>(439472643u));
                    SetControlEnabled(this.NotifyDismissButton, true);
                    ClickButton(this.NotifyDismissButton);
                    if (this.IsDownloading())
                    {
                        SetControlEnabled(this.NotifyDismissButton, false);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception drops the client reference, shows the message and re-enables the
            // button so the user can try again.
            this.webClient = null;
            ShowMessageBox(GetExceptionMessage(ex), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            SetControlEnabled(this.NotifyDismissButton, true);
        }
    }
}
