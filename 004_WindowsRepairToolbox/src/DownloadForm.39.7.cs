/*
 * Runs a download-then-extract workflow for a Windows Forms window. OnUpdateClick2 confirms with
 * the user and prepares the target folder. Where an earlier result exists, it either runs a hidden
 * helper and shows the helper's output, or wipes the folder and continues. It then starts an
 * asynchronous WebClient download, whose progress events feed OnDownloadProgress12 and whose
 * completion reaches OnDownloadCompleted32. That handler either resets the UI or hands off to a
 * BackgroundWorker for extraction. OnPrepareCompleted2 follows the same completion pattern for
 * another download, using PrintSettingsToolButton and a different worker pair. The webClient field
 * is shared and is set to null on every completion and error path.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Clearing webClient first means the field no longer holds a client once this download has
    /// finished, whatever the outcome.
    /// </summary>
    private void OnPrepareCompleted2(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            // Both connectivity branches reset the progress bar and the three labels, so the next
            // attempt starts from a blank display.
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessage("");
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
                else
                {
                    ShowMessage("");
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
                if (isBusy)
                    ResetRecordingState();
                SetToolStripItemEnabled(PrintSettingsToolButton, true);
            }
            else
            {
                // Extraction runs on a worker thread, so the UI stays responsive.
                // OnUpdateCheckCompleted receives the result after ExtractArchive3 returns.
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractArchive3));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnUpdateCheckCompleted));
                RunWorkerAsync(worker);
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetToolStripItemEnabled(PrintSettingsToolButton, true);
            if (isBusy)
                ResetRecordingState();
        }
    }

    private void OnUpdateClick2(object sender, EventArgs e)
    {
        // IsLogging is set before the prompt, so after the first click later clicks skip this
        // confirmation even if the user cancelled.
        if (!isBusy && !IsLogging)
        {
            IsLogging = true;
            if (ShowMessageWithDefaultButton("", "", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                return;
        }
        try
        {
            // Only one download may be active at a time. A non-null client blocks a second start
            // and shows a notice.
            if (HasWebClient())
            {
                ShowMessageWithDefaultButton("", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            // The refresh button stays disabled until one of the paths below re-enables it or a
            // completion handler does.
            SetToolStripItemEnabled(PrintRefreshToolButton, false);
            if (!DirectoryExists(ConcatText(GetStartupPath(), "")))
                CreateDirectory(ConcatText(GetStartupPath(), ""));
            LoadConfigXml("");
            if (FileExists(ConcatThreeStrings(GetStartupPath(), "", targetPath)))
            {
                // No runs the helper and shows its output, Yes clears the folder and downloads
                // again, and any other answer just re-enables the button.
                DialogResult answer = ShowMessageWithDefaultButton("", "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (answer == DialogResult.No)
                {
                    SetToolStripItemEnabled(PrintRefreshToolButton, true);
                    // The writer is opened with append set to false, so each run replaces the
                    // helper's input with two fresh lines built from the startup path and
                    // targetPath.
                    StreamWriter writer = CreateStreamWriter(ConcatText(GetStartupPath(), ""), false);
                    try
                    {
                        WriteLineToWriter(writer, ConcatThreeStrings("", GetStartupPath(), ""));
                        WriteLineToWriter(writer, ConcatFourStrings(targetPath, "", GetStartupPath(), ""));
                        CloseWriter(writer);
                    }
                    finally
                    {
                        if (writer != null)
                            DisposeObject(writer);
                    }
                    ProcessStartInfo startInfo = CreateProcessStartInfo();
                    SetWindowStyle(startInfo, ProcessWindowStyle.Hidden);
                    SetFileName(startInfo, ConcatText(GetStartupPath(), ""));
                    // Process.Start can return null. In that case the wait loops depend only on
                    // the file checks.
                    Process helperProcess = Process.Start(startInfo);
                    // Each outer pass pumps UI events in roughly two-second slices with 1 ms
                    // sleeps. Waiting stops once the output file exists or the helper has exited.
                    while (!File.Exists(Application.StartupPath + "") && (helperProcess == null || !helperProcess.HasExited))
                    {
                        DateTime waitStart = DateTime.Now;
                        while (DateTime.Now.Subtract(waitStart).Seconds < 2)
                        {
                            ProcessPendingEvents();
                            SleepThread(1);
                        }
                    }
                    // A second wait holds off reading until the helper releases its lock on the
                    // output file, or exits.
                    while (IsFileLocked(new FileInfo(Application.StartupPath + "")) && (helperProcess == null || !helperProcess.HasExited))
                    {
                        DateTime lockStart = DateTime.Now;
                        while (DateTime.Now.Subtract(lockStart).Seconds < 2)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                        }
                    }
                    // If the helper exits without creating the file, this constructor throws, and
                    // the catch below shows the message.
                    StreamReader reader = new StreamReader(Application.StartupPath + "");
                    try
                    {
                        logBox.Text += Environment.NewLine;
                        logBox.Text += "";
                        logBox.Text = logBox.Text + Environment.NewLine + reader.ReadToEnd();
                        reader.Close();
                    }
                    finally
                    {
                        if (reader != null)
                            reader.Dispose();
                    }
                    return;
                }
                if (answer != DialogResult.Yes)
                {
                    PrintRefreshToolButton.Enabled = true;
                    return;
                }
                // Deleting recursively and recreating the directory leaves an empty folder for the
                // new download.
                Directory.Delete(Application.StartupPath + "", true);
                Directory.CreateDirectory(Application.StartupPath + "");
            }
            LoadConfigXml("");
            // When DownloadWithHeader reports false, nothing is downloaded, and the isBusy checks
            // below decide between a dialog and stopping the recording.
            if (DownloadWithHeader("", ""))
            {
                LoadConfigXml("");
                WebClient client;
                // The field is assigned alongside the local, so HasWebClient calls and the
                // completion handlers see the active client.
                webClient = client = new WebClient();
                using (client)
                {
                    webClient.Credentials = new NetworkCredential("", "");
                    webClient.Headers.Add("", "");
                    webClient.Headers.Add("", userAgent);
                    webClient.Headers.Add("", "");
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted32);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgress12);
                    // The stopwatch must start before the first progress event, because
                    // OnDownloadProgress12 divides by its elapsed time.
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + "" + fileName);
                }
                return;
            }
            if (!isBusy)
            {
                MessageBox.Show("" + Environment.NewLine + Environment.NewLine + "", "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), "");
                PrintRefreshToolButton.Enabled = true;
                return;
            }
            PrintRefreshToolButton.Enabled = true;
            // While busy, the failure is only logged, and clicking Stop ends the session instead
            // of showing a dialog.
            logText = logText + "" + Environment.NewLine;
            PrintStopToolButton.PerformClick();
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
                ResetRecordingState();
            MessageBox.Show(ex.Message);
            PrintRefreshToolButton.Enabled = true;
        }
    }

    private void OnDownloadProgress12(object sender, DownloadProgressChangedEventArgs e)
    {
        // Speed is received bytes over elapsed seconds, in KB. For example, 2,097,152 bytes after
        // 4 s gives 2048 KB / 4 = 512. At zero elapsed time, double division yields Infinity
        // rather than throwing.
        speedLabel2.Text = string.Format("", (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(""));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "";
        // Both sizes are converted to MB. For example, 5,242,880 bytes gives 5,242,880 / 1024 /
        // 1024 = 5.
        bytesLabel2.Text = string.Format("", (e.BytesReceived / 1024d / 1024d).ToString(""), (e.TotalBytesToReceive / 1024d / 1024d).ToString(""));
    }

    private void OnDownloadCompleted32(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            // A cancelled download restores the UI and the refresh button without extracting
            // anything.
            if (IsCancelled(e))
            {
                if (!IsInternetAvailable())
                {
                    ShowMessage("");
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
                else
                {
                    ShowMessage("");
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "");
                    SetControlText(speedLabel2, "");
                    SetControlText(percentLabel2, "");
                    SetControlText(messageLabel, "");
                }
                if (isBusy)
                    ResetRecordingState();
                SetToolStripItemEnabled(PrintRefreshToolButton, true);
            }
            else
            {
                // A completed download moves to ExtractPackage on a worker thread, and
                // OnExtractionCompleted finishes the workflow.
                BackgroundWorker worker = CreateBackgroundWorker();
                AddDoWorkHandler(worker, new DoWorkEventHandler(ExtractPackage));
                AddRunWorkerCompletedHandler(worker, new RunWorkerCompletedEventHandler(OnExtractionCompleted));
                RunWorkerAsync(worker);
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            SetToolStripItemEnabled(PrintRefreshToolButton, true);
            if (isBusy)
                ResetRecordingState();
        }
    }
}
