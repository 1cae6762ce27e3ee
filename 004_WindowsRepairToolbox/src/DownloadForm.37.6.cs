/*
 * Downloads a file into the application's startup folder with WebClient, showing speed, percentage
 * and megabytes while it runs, then compares the finished file's length with the size last
 * reported by a progress handler. DownloadFile2, ResolveDownloadLink and StartDownload7 form a
 * chain chosen by check boxes, and each unticked box passes control to the next method. The
 * completion handlers retry a short download up to twice, each with its own counter, and otherwise
 * reset the labels, show an error and call apc. The shared totalBytes field carries the expected
 * size from the progress events to the completion checks, so a progress event must have fired for
 * the check to compare against the current download.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Last TotalBytesToReceive reported by either progress handler; both completion checks compare
    /// the downloaded file's length with this value.
    /// </summary>
    private long totalBytes;
    private WebClient webClient;
    /// <summary>
    /// Retries made by RunWorkflow after a size mismatch; kept separate from counter70, which
    /// belongs to OnDownloadCompleted48.
    /// </summary>
    private int attemptCount3;
    /// <summary>
    /// Retries made by OnDownloadCompleted48; it is set back to zero only in the branch that gives
    /// up.
    /// </summary>
    private int counter70;
    private Button startButton2;
    private CheckBox AutoStartCheck;
    private CheckBox CheckBox3;
    private ProgressBar progressBar;
    private GroupBox statusGroup;
    private Label percentLabel;
    private Label bytesLabel;
    private Label speedLabel;
    /// <summary>
    /// Started just before each download and reset by the completion handlers; its elapsed time is
    /// the divisor of the speed figure.
    /// </summary>
    private Stopwatch stopwatch;
    private string sourceUrl2;
    private string targetFolder;
    /// <summary>
    /// Set from the regex match in ResolveDownloadLink and used as the local file name for that
    /// download.
    /// </summary>
    private string BackupFileName;

    /// <summary>
    /// Handles a finished download. A cancelled one is handled according to connectivity, a
    /// complete one ends with no further action, and a file whose length differs from totalBytes
    /// restarts StartFallbackDownload or, after two retries, gives up.
    /// </summary>
    private void RunWorkflow(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            // Cancelled with no connection: the partial file is removed and execution falls
            // through to the label reset and the cancel check below, which returns.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bz<string>(591814608u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1984500371u), targetFolder)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(709069787u), targetFolder));
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                // Cancelled while online: the retry counter and labels are reset and apc is called
                // instead of checking the file.
                attemptCount3 = 0;
                SetProgressValue(progressBar, 0);
                SetControlText(bytesLabel, Module.bv<string>(2727453637u));
                SetControlText(speedLabel, Module.bu<string>(4017749183u));
                SetControlText(percentLabel, Module.bz<string>(2327165145u));
                SetControlText(statusGroup, Module.bu<string>(2382046906u));
                apc();
                return;
            }
            SetControlText(bytesLabel, Module.bx<string>(2184809037u));
            SetControlText(speedLabel, Module.bw<string>(984818023u));
            SetControlText(percentLabel, Module.bu<string>(3292230584u));
            SetControlText(statusGroup, Module.bv<string>(499459183u));
            // Only the offline-cancel path reaches this return, because the online-cancel branch
            // has already returned.
            if (IsCancelled(e))
            {
                return;
            }
            // Equal lengths mean the file arrived whole and nothing more happens here. Example:
            // totalBytes of 1,048,576 and a file of 524,288 bytes lead into the retry logic.
            if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bx<string>(709069787u), targetFolder))) != totalBytes)
            {
                // attemptCount3 starts at zero, so mismatches at counts 0 and 1 retry and the
                // third mismatch reaches the error branch, which resets the count for the next
                // run.
                if (attemptCount3 < 2)
                {
                    attemptCount3++;
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(709069787u), targetFolder)))
                    {
                        // The partial file is deleted before the new download writes under the
                        // same name.
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bw<string>(767804254u), targetFolder));
                    }
                    SetControlText(statusGroup, Module.bv<string>(2695799344u));
                    StartFallbackDownload();
                }
                else
                {
                    ShowMessageWithOptions(Module.bz<string>(2219978755u), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    attemptCount3 = 0;
                    SetProgressValue(progressBar, 0);
                    SetControlText(bytesLabel, Module.bv<string>(2727453637u));
                    SetControlText(speedLabel, Module.bu<string>(4017749183u));
                    SetControlText(percentLabel, Module.bz<string>(2327165145u));
                    SetControlText(statusGroup, Module.bu<string>(2382046906u));
                    apc();
                }
            }
        }
        catch (Exception ex)
        {
            // Any failure, such as an exception from the length check, shows the message and hands
            // control to apc.
            ShowMessage(GetExceptionMessage(ex));
            apc();
        }
    }

    /// <summary>
    /// First step of the download chain: with AutoStartCheck ticked it downloads sourceUrl2
    /// directly, and otherwise control passes to ResolveDownloadLink.
    /// </summary>
    private void DownloadFile2()
    {
        if (IsChecked(AutoStartCheck))
        {
            try
            {
                LoadConfig(Module.bz<string>(3984220608u));
                if (AreNotEqual(GetControlText(statusGroup), Module.bz<string>(2952024321u)))
                {
                    SetControlText(statusGroup, Module.bv<string>(1857735678u));
                }
                // Writes a line holding the current short time to a file in the startup folder
                // before the download begins.
                using (StreamWriter writer = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bv<string>(56433414u)), true))
                {
                    writer.WriteLine(Module.bu<string>(1410809398u), DateTime.Now.ToShortTimeString());
                    writer.Close();
                }
                // The handlers are attached before DownloadFileAsync so no event is missed. The
                // call returns at once, and the remaining work happens in OnDownloadProgress8 and
                // OnDownloadCompleted48.
                using (webClient = new WebClient())
                {
                    webClient.DownloadFileCompleted += OnDownloadCompleted48;
                    webClient.DownloadProgressChanged += OnDownloadProgress8;
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(sourceUrl2), Application.StartupPath + Module.bu<string>(3076868950u) + targetFolder);
                }
            }
            catch (Exception ex)
            {
                // After a failed start, webClient holds no client, the error is shown and apc is
                // called.
                webClient = null;
                MessageBox.Show(ex.Message);
                apc();
            }
        }
        else
        {
            ResolveDownloadLink();
        }
    }

    private void OnDownloadProgress8(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is bytes received divided by 1024 and by elapsed seconds, i.e. kilobytes per
        // second, so 2,048,000 bytes after 4 seconds gives 500. The size figures divide by 1024
        // twice, so 5,242,880 bytes reads as 5.
        speedLabel.Text = string.Format(Module.bz<string>(3494427815u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(1096754646u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bu<string>(2211639030u);
        bytesLabel.Text = string.Format(Module.bw<string>(1953428011u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bx<string>(365678628u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bu<string>(613955961u)));
        // Overwritten on every event, so the completion check uses the latest reported total.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the direct download. Cancellation restores the UI and re-enables
    /// startButton2, a size mismatch calls DownloadFile2 again up to twice, and a complete file
    /// starts the install work on a BackgroundWorker.
    /// </summary>
    private void OnDownloadCompleted48(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bv<string>(4151641344u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(709069787u), targetFolder)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bu<string>(3076868950u), targetFolder));
                }
                SetControlEnabled(startButton2, true);
                SetProgressValue(progressBar, 0);
                SetControlText(bytesLabel, Module.bw<string>(3906266664u));
                SetControlText(speedLabel, Module.bu<string>(4017749183u));
                SetControlText(percentLabel, Module.bu<string>(3292230584u));
                SetControlText(statusGroup, Module.bw<string>(3460655282u));
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bu<string>(175133834u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(767804254u), targetFolder)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(1570388871u), targetFolder));
                }
                SetControlEnabled(startButton2, true);
                SetProgressValue(progressBar, 0);
                SetControlText(bytesLabel, Module.bz<string>(2412914257u));
                SetControlText(speedLabel, Module.bu<string>(4017749183u));
                SetControlText(percentLabel, Module.bx<string>(4014005381u));
                SetControlText(statusGroup, Module.bu<string>(2382046906u));
            }
            // Both cancel branches end here, so only a finished download continues.
            if (IsCancelled(e))
            {
                return;
            }
            if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bx<string>(709069787u), targetFolder))) != totalBytes)
            {
                // A retry goes back through DownloadFile2, so if AutoStartCheck has been unticked
                // in the meantime, the retry follows the chain to ResolveDownloadLink instead.
                if (counter70 < 2)
                {
                    counter70++;
                    if (File.Exists(Application.StartupPath + Module.bv<string>(1984500371u) + targetFolder))
                    {
                        File.Delete(Application.StartupPath + Module.bv<string>(1984500371u) + targetFolder);
                    }
                    statusGroup.Text = Module.bx<string>(688937917u);
                    DownloadFile2();
                }
                else
                {
                    MessageBox.Show(Module.bw<string>(1430194018u), Module.bv<string>(3632729828u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    counter70 = 0;
                    startButton2.Enabled = true;
                    progressBar.Value = 0;
                    bytesLabel.Text = Module.bz<string>(2412914257u);
                    speedLabel.Text = Module.bx<string>(3407628578u);
                    percentLabel.Text = Module.bx<string>(4014005381u);
                    statusGroup.Text = Module.bx<string>(818645703u);
                    apc();
                }
                // Every mismatch path returns here, so the install step below runs only for a file
                // of the expected length.
                return;
            }
            SetProgressValue(progressBar, 100);
            SetControlText(statusGroup, Module.bx<string>(2359500004u));
            using (StreamWriter writer = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bz<string>(675425758u)), true))
            {
                writer.WriteLine(Module.bv<string>(1669829056u), DateTime.Now.ToShortTimeString());
                writer.Close();
            }
            // RunInstallWork runs on a thread-pool thread through DoWork, and OnInstallCompleted2
            // is attached to receive its completion.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += RunInstallWork;
            worker.RunWorkerCompleted += OnInstallCompleted2;
            worker.RunWorkerAsync();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
            apc();
        }
    }

    /// <summary>
    /// Second step of the chain: with CheckBox3 ticked it asks sourceUrl2 for a redirect target and
    /// downloads that, and otherwise it moves on to StartDownload7.
    /// </summary>
    private void ResolveDownloadLink()
    {
        if (IsChecked(CheckBox3))
        {
            try
            {
                LoadConfig(Module.bv<string>(4133429556u));
                if (AreNotEqual(GetControlText(statusGroup), Module.bz<string>(852240058u)))
                {
                    SetControlText(statusGroup, Module.bv<string>(3295365890u));
                }
                using (StreamWriter writer = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bv<string>(56433414u)), true))
                {
                    writer.WriteLine(Module.bx<string>(960718162u), DateTime.Now.ToShortTimeString());
                    writer.Close();
                }
                using (webClient = new WebClient())
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sourceUrl2);
                    // With redirects turned off, the response is the server's first reply, so the
                    // header read next comes from that reply rather than from the redirected
                    // content.
                    request.AllowAutoRedirect = false;
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    string location = response.Headers[Module.bz<string>(304520488u)];
                    response.Close();
                    // The matched text, not the whole address, becomes the file name. A missing
                    // header makes Match throw ArgumentNullException and a failed match throws
                    // InvalidOperationException, and both end in the catch below.
                    Regex regex = new Regex(Module.bz<string>(3142821861u));
                    Match match = regex.Match(location);
                    if (match.Success)
                    {
                        BackupFileName = match.ToString();
                        webClient.DownloadFileCompleted += OnPreparationCompleted;
                        webClient.DownloadProgressChanged += OnResolvedDownloadProgress;
                        stopwatch.Start();
                        // The full header value is used as the download address, so new Uri
                        // accepts it only if it is an absolute address; otherwise the exception
                        // lands in the catch.
                        webClient.DownloadFileAsync(new Uri(location), Application.StartupPath + Module.bv<string>(118876656u) + BackupFileName);
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
            }
            catch (Exception ex)
            {
                webClient = null;
                MessageBox.Show(ex.Message);
                apc();
            }
        }
        else
        {
            StartDownload7();
        }
    }

    private void OnResolvedDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        // Computes the same figures as OnDownloadProgress8 for the resolved download and also
        // overwrites the shared totalBytes.
        speedLabel.Text = string.Format(Module.bv<string>(791726323u), (GetBytesReceived(e) / 1024.0 / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bx<string>(76570339u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bw<string>(2071517950u);
        bytesLabel.Text = string.Format(Module.bx<string>(3447892318u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bw<string>(676462689u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bu<string>(613955961u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
