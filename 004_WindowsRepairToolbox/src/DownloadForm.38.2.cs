/*
 * Shows live download progress and, once a download ends, decides what to do with the saved file.
 * The progress handler fills the speed, percent and size labels and records the expected size in
 * totalBytes. The completion handler compares the file on disk against that size to launch it,
 * retry it up to twice, or give up. When isBusy is set, failures are added to logText instead of
 * shown in a dialog, and control passes on by clicking startButton16 after a one-second pause.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Speed uses the stopwatch's elapsed time, so it only means something once that stopwatch has
    /// been started.
    /// </summary>
    private void OnDownloadProgress6(Object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed in KB per second: 2,097,152 bytes received after 4 seconds gives 2048 KB / 4 =
        // 512.
        speedLabel2.Text = string.Format(Module.bn<string>(3960945674u), (GetBytesReceived(e) / 1024d / GetStopwatchElapsed(stopwatch).TotalSeconds).ToString(Module.bq<string>(3859283540u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3338598073u);
        // Sizes are shown in MB: 5,242,880 bytes gives 5,242,880 / 1024 / 1024 = 5.
        bytesLabel2.Text = string.Format(Module.bn<string>(3932904995u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(3564130736u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(2161507952u)));
        // Kept so the completion handler can check the saved file's length against the size the
        // server reported.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Runs when the download ends, whether it completed, was cancelled or failed.
    /// </summary>
    private void OnDownloadCompleted33(Object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(ToggleButton24, true);
            // The block is entered for a download that was not cancelled, or for a cancel while
            // the internet check passes. The inner test handles only that cancel case, and a
            // cancel with no connection falls to the else branch.
            if (!IsDownloadCancelled(e) || IsInternetAvailable())
            {
                if (IsDownloadCancelled(e) && IsInternetAvailable())
                {
                    ShowMessageBox(Module.bq<string>(134962902u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    // A cancelled download leaves a partial file, which is removed here.
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1839302798u), fileName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(654124795u), fileName));
                    }
                    if (isBusy) ResetUi();
                }
            }
            else
            {
                ShowMessageBox(Module.bq<string>(1843875150u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(3914183224u), fileName)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1839302798u), fileName));
                }
                if (isBusy) ResetUi();
            }
            SetControlText(bytesLabel2, Module.bq<string>(4008373805u));
            SetControlText(speedLabel2, Module.bq<string>(2276774881u));
            SetControlText(percentLabel2, Module.bo<string>(714427400u));
            SetControlText(messageLabel, "");
            // After a cancel the labels are reset, but the size check and the retries are skipped.
            if (IsDownloadCancelled(e))
                return;
            // Matching length is the only completion test, so a file whose size differs from
            // totalBytes counts as a failed download.
            if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.br<string>(1839302798u), fileName))) == totalBytes)
            {
                SetControlEnabled(ToggleButton24, true);
                // With isBusy set, the file is not launched here, and execution falls through to
                // the pause and the startButton16 click below.
                if (!isBusy)
                {
                    LaunchFile(ConcatStrings(GetStartupPath(), Module.br<string>(2157942435u)), fileName);
                    return;
                }
            }
            else if (retryCount40 < 2)
            {
                // retryCount40 goes 0 to 1 to 2, so a mismatched file triggers at most two new
                // downloads before the give-up branch.
                retryCount40++;
                if (Directory.Exists(Application.StartupPath + Module.bo<string>(135617941u)))
                    Directory.Delete(Application.StartupPath + Module.br<string>(2157942435u), true);
                messageLabel.Text = Module.bo<string>(2176096948u);
                // PerformClick does nothing on a disabled button, so the button is enabled just
                // for the click and disabled again while the retry runs.
                ToggleButton24.Enabled = true;
                ToggleButton24.PerformClick();
                ToggleButton24.Enabled = false;
                return;
            }
            else
            {
                // On the third mismatch the folder is removed, and the retry counter is reset only
                // on the non-busy path below.
                if (Directory.Exists(Application.StartupPath + Module.bn<string>(371654807u)))
                    Directory.Delete(Application.StartupPath + Module.bo<string>(135617941u), true);
                if (!isBusy)
                {
                    MessageBox.Show(Module.bo<string>(1880214543u), Module.bo<string>(2356787221u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    retryCount40 = 0;
                    progressBar2.Value = 0;
                    bytesLabel2.Text = Module.br<string>(2422875169u);
                    speedLabel2.Text = Module.br<string>(269765845u);
                    percentLabel2.Text = Module.bo<string>(714427400u);
                    messageLabel.Text = "";
                    ToggleButton24.Enabled = true;
                    return;
                }
                ToggleButton24.Enabled = true;
                messageLabel.Text = "";
                logText = logText + Module.br<string>(1292586953u) + Environment.NewLine;
                isBusy = false;
                mainTabs.SelectedTab = progressTab;
                DateTime @is = DateTime.Now;
                // Waits about one second while pumping messages so the form repaints with the
                // progress tab shown. Seconds is the whole-second part of the elapsed span.
                while (DateTime.Now.Subtract(@is).Seconds < 1)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                isBusy = true;
                statusGroup.Text = Module.br<string>(2352264587u);
            }
            // Reached when isBusy was set and the file matched, or after the logged failure above,
            // which therefore pauses twice.
            isBusy = false;
            SetSelectedTab(mainTabs, progressTab);
            DateTime @do = DateTime.Now;
            while (DateTime.Now.Subtract(@do).Seconds < 1)
            {
                ProcessPendingEvents();
                PauseThread(1);
            }
            isBusy = true;
            statusGroup.Text = Module.bp<string>(941706192u);
            statusGroup.Refresh();
            // Hands control to startButton16's click handler.
            startButton16.PerformClick();
        }
        catch (Exception on)
        {
            webClient = null;
            // Any exception ends this download. With isBusy set it is logged and control moves on,
            // otherwise the message is shown and the form is reset.
            if (isBusy)
            {
                ToggleButton24.Enabled = true;
                logText = logText + Module.bp<string>(3452033114u) + Environment.NewLine;
                isBusy = false;
                mainTabs.SelectedTab = progressTab;
                DateTime @or = DateTime.Now;
                while (DateTime.Now.Subtract(@or).Seconds < 1)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                isBusy = true;
                statusGroup.Text = Module.bn<string>(1694927791u);
                statusGroup.Refresh();
                startButton16.PerformClick();
            }
            else
            {
                // The counter and labels are reset so the next manual attempt starts with a fresh
                // retry count.
                MessageBox.Show(on.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount40 = 0;
                progressBar2.Value = 0;
                bytesLabel2.Text = Module.bp<string>(356957266u);
                speedLabel2.Text = Module.bn<string>(992591537u);
                percentLabel2.Text = Module.bn<string>(2462748266u);
                messageLabel.Text = "";
                ToggleButton24.Enabled = true;
            }
        }
    }
}
