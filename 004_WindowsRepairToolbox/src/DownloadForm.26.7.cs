/*
 * Handles a start click by preparing a folder under the application's startup path, asking what to
 * do when the target file is already there, and starting an asynchronous WebClient download into
 * that folder. Progress events fill the speed, percent and megabyte labels and store the expected
 * size in totalBytes. The completion handler resets the UI, deletes the partial file on
 * cancellation, checks the saved file's length against totalBytes, and then either launches a
 * process on the file or hands control back. When isBusy is set, both failure and success log to
 * logText, switch to SettingsTab, pump events for about a second and click FilterApplyButton
 * instead of showing dialogs.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void HandleStartClick2(object sender, EventArgs e)
    {
        try
        {
            // When HasWebClient returns true, the click only shows a warning and returns, before
            // any button or folder is touched.
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton(Module.bs<string>(2171574989u), Module.bu<string>(2540986868u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            // OpenFileButton stays disabled while the download runs, and every early exit below
            // turns it back on.
            SetControlEnabled(OpenFileButton, false);
            LoadConfigXml(Module.bw<string>(294582583u));

            // If the folder exists and already holds targetPath, the user is asked what to do. If
            // the folder is missing, it is created. If the folder exists but the file does not,
            // nothing is created and the download goes ahead.
            if (DirectoryExists(ConcatText(GetStartupPath(), Module.bt<string>(1667245312u))))
            {
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bt<string>(147889655u), targetPath)))
                {
                    // No keeps the existing file and launches a process with it. Cancel, or any
                    // other result, aborts. Yes deletes the folder recursively and recreates it
                    // empty.
                    var result = ShowMessageWithDefaultButton(Module.bu<string>(4084714389u), Module.bu<string>(2366237303u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (result == DialogResult.No)
                    {
                        SetControlEnabled(OpenFileButton, true);
                        LaunchProcess(ConcatText(GetStartupPath(), Module.bu<string>(2955875640u)), targetPath);
                        return;
                    }

                    if (result != DialogResult.Yes)
                    {
                        SetControlEnabled(OpenFileButton, true);
                        return;
                    }

                    DeleteDirectory(ConcatText(GetStartupPath(), Module.bu<string>(2955875640u)), true);
                    CreateDirectory(ConcatText(GetStartupPath(), Module.bv<string>(3426582622u)));
                }
            }
            else
            {
                CreateDirectory(ConcatText(GetStartupPath(), Module.bv<string>(3426582622u)));
            }

            // The stopwatch starts right before DownloadFileAsync, so the speed computed in the
            // progress handler is measured from the moment of the request.
            if (DownloadFile(sourceUrl))
            {
                using (webClient = new WebClient())
                {
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadFileCompleted2);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged18);
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.bv<string>(2503907959u) + targetPath);
                }

                return;
            }

            // isBusy is cleared during the pause and set again just before
            // FilterApplyButton.PerformClick, so that click runs with isBusy true.
            if (isBusy)
            {
                SetControlEnabled(OpenFileButton, true);
                logText = ConcatThreeStrings(logText, Module.bs<string>(3731726205u), GetNewLine());
                isBusy = false;
                SetSelectedTab(tabs, SettingsTab);
                var start = DateTime.Now;
                // TimeSpan.Seconds stays 0 until a full second has passed, so this loop pumps
                // pending events about every millisecond for roughly one second.
                while (DateTime.Now.Subtract(start).Seconds < 1)
                {
                    ProcessPendingEvents();
                    SleepThread(1);
                }

                isBusy = true;
                FilterApplyButton.PerformClick();
                return;
            }

            // When not busy, a failed DownloadFile check ends with an error dialog and a
            // re-enabled button.
            System.Windows.Forms.MessageBox.Show(Module.bv<string>(1122876028u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(3318267141u), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.bt<string>(1239094035u));
            OpenFileButton.Enabled = true;
        }
        catch (Exception ex)
        {
            // Any exception clears webClient and then takes the same busy-or-dialog path as the
            // failure case above.
            webClient = null;
            if (isBusy)
            {
                OpenFileButton.Enabled = true;
                logText = logText + Module.bw<string>(1451171961u) + Environment.NewLine;
                isBusy = false;
                tabs.SelectedTab = SettingsTab;
                var start = DateTime.Now;
                while (DateTime.Now.Subtract(start).Seconds < 1)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1);
                }

                isBusy = true;
                FilterApplyButton.PerformClick();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

            OpenFileButton.Enabled = true;
        }
    }

    /// <summary>
    /// The speed is bytes received divided by 1024 and by elapsed seconds. For example, 2,048,000
    /// bytes after 4 s gives 500 per second. The megabyte label divides by 1024 twice, so 5,242,880
    /// bytes shows as 5. WebClient reports TotalBytesToReceive as -1 when the length is unknown.
    /// </summary>
    private void OnDownloadProgressChanged18(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bw<string>(2226178917u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(2474567553u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bt<string>(1135621673u);
        bytesLabel2.Text = string.Format(Module.bt<string>(3820946375u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bw<string>(2619968794u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bt<string>(421087313u)));
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Runs when the asynchronous download ends, whether it succeeded, failed or was cancelled.
    /// </summary>
    private void OnDownloadFileCompleted2(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            webClient = null;
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar2, 0);
            SetControlEnabled(OpenFileButton, true);

            // Both cancellation branches delete the partial file and call ResetRecordingState when
            // busy. They differ only in the message, which depends on IsInternetAvailable.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bs<string>(1656933268u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bw<string>(565369252u), targetPath)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(4167209180u), targetPath));
                }

                if (isBusy)
                {
                    ResetRecordingState();
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bt<string>(346322648u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(460118281u), targetPath)))
                {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bu<string>(460118281u), targetPath));
                }

                if (isBusy)
                {
                    ResetRecordingState();
                }
            }

            // The labels are reset on every completion, before the cancel and error checks.
            SetControlText(bytesLabel2, Module.bv<string>(2914444656u));
            SetControlText(speedLabel2, Module.bu<string>(3038667837u));
            SetControlText(percentLabel2, Module.bt<string>(1241430882u));
            SetControlText(messageLabel, "");
            if (IsCancelled(e))
            {
                return;
            }

            // Rethrowing sends download errors into the catch below, which handles them the same
            // way as local exceptions.
            if (e.Error != null)
            {
                throw e.Error;
            }

            // The length check is skipped when totalBytes is negative, which is the case when the
            // size was unknown.
            if (totalBytes >= 0 && GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bs<string>(4167209180u), targetPath))) != totalBytes)
            {
                // The mismatch is only reported once WarningLevel reaches 2. From 0, the first two
                // mismatches just raise it to 1 and then 2, and the third triggers the report and
                // resets it to 0. Successful downloads leave it unchanged.
                if (WarningLevel >= 2)
                {
                    if (!isBusy)
                    {
                        System.Windows.Forms.MessageBox.Show(Module.bt<string>(3204460088u), Module.bt<string>(2301590718u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        OpenFileButton.Enabled = true;
                        logText = logText + Module.bw<string>(1451171961u) + Environment.NewLine;
                        isBusy = false;
                        tabs.SelectedTab = SettingsTab;
                        var waitStart = DateTime.Now;
                        while (DateTime.Now.Subtract(waitStart).Seconds < 1)
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(1);
                        }

                        isBusy = true;
                        FilterApplyButton.PerformClick();
                    }

                    WarningLevel = 0;
                    progressBar2.Value = 0;
                    bytesLabel2.Text = Module.bu<string>(542910478u);
                }
                else
                {
                    WarningLevel++;
                }

                speedLabel2.Text = Module.bu<string>(3038667837u);
                percentLabel2.Text = Module.bv<string>(3087092840u);
                messageLabel.Text = "";
                OpenFileButton.Enabled = true;
                return;
            }

            // On a good download in busy mode, control returns to the batch through
            // FilterApplyButton instead of launching anything.
            SetControlEnabled(OpenFileButton, true);
            if (isBusy)
            {
                isBusy = false;
                SetSelectedTab(tabs, SettingsTab);
                var start = DateTime.Now;
                while (DateTime.Now.Subtract(start).Seconds < 1)
                {
                    ProcessPendingEvents();
                    SleepThread(1);
                }

                isBusy = true;
                FilterApplyButton.PerformClick();
                return;
            }

            // Outside busy mode, a process from the startup folder is started with targetPath as
            // its argument.
            LaunchProcess(ConcatText(GetStartupPath(), Module.bs<string>(1068614047u)), targetPath);
        }
        catch (Exception ex)
        {
            // Exceptions from the completion handler, including rethrown download errors, fall
            // back to logging in busy mode or to a message box otherwise.
            webClient = null;
            if (isBusy)
            {
                OpenFileButton.Enabled = true;
                logText = logText + Module.bw<string>(1451171961u) + Environment.NewLine;
                isBusy = false;
                tabs.SelectedTab = SettingsTab;
                var start = DateTime.Now;
                while (DateTime.Now.Subtract(start).Seconds < 1)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(1);
                }

                isBusy = true;
                FilterApplyButton.PerformClick();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

            OpenFileButton.Enabled = true;
        }
    }
}
