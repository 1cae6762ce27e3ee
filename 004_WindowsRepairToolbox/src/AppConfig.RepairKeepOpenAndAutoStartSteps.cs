/*
 * Downloads a chain of files one after another and checks each one. A setup file comes first, then
 * an optional primary file, then an optional fallback file chosen by OS bitness, and otherwise
 * StartSfcDownload is called. Each completion handler resets the progress UI and stops the chain
 * on cancellation. It then compares the file's length on disk with totalBytes, which the progress
 * handlers keep updating, retries a short download up to twice, logs success to a text file and
 * starts the next stage. The stages share webClient, downloadStopwatch, totalBytes and
 * downloadUrl, and each start method calls ReadConfig with its own key before building the Uri
 * from downloadUrl.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// Completion handler for the setup download, and the branch point that leads into
    /// StartPrimaryDownload. The stopwatch and bar are reset first so the next stage starts its
    /// speed reading and progress from zero.
    /// </summary>
    private void OnSetupCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(downloadStopwatch);
            SetProgressValue(progressBar, 0);

            // A cancelled download is reported one of two ways: as a failure when no connection is
            // available, or as a user cancellation otherwise. In both cases the partial setup file
            // is deleted so a later run does not find a truncated file.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Resources.stringMessageBoxDownloadFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Resources.stringSetupFileName, downloadExtension)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Resources.stringSetupFileName, downloadExtension));
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Resources.stringMessageBoxDownloadCancelled, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Resources.stringSetupFileName, downloadExtension)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Resources.stringSetupFileName, downloadExtension));
                }
            }

            // The labels go back to their idle text on every outcome, including cancellation,
            // before the early return below.
            SetControlText(bytesLabel, Resources.stringLabelSize);
            SetControlText(speedLabel, Resources.stringLabelSpeed);
            SetControlText(percentLabel, Resources.stringLabelProgress);
            SetControlText(statusGroup, Resources.stringGroupBoxDownloading);

            // Cancellation ends the whole chain here, so no later stage starts.
            if (IsCancelled(e))
            {
                return;
            }

            // A size mismatch means an incomplete download. For example, a 5,242,880-byte file on
            // disk against a totalBytes of 10,485,760 takes the retry path.
            if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Resources.stringSetupFileName, downloadExtension))) != totalBytes)
            {
                // Allows two retries, so three attempts in all. primaryAttempts goes 0→1 and 1→2
                // on the first two mismatches, and a third mismatch with the counter at 2 falls to
                // the failure branch, which sets it back to 0.
                if (primaryAttempts < 2)
                {
                    primaryAttempts++;
                    if (File.Exists(Application.StartupPath + Resources.stringSetupFileName + downloadExtension))
                    {
                        File.Delete(Application.StartupPath + Resources.stringSetupFileName + downloadExtension);
                    }
                    statusGroup.Text = Resources.stringGroupBoxRetry;
                    // The file is deleted before StartSetupDownload is called again, so the retry
                    // writes to a fresh file.
                    StartSetupDownload();
                }
                else
                {
                    if (File.Exists(Application.StartupPath + Resources.stringSetupFileName + downloadExtension))
                    {
                        File.Delete(Application.StartupPath + Resources.stringSetupFileName + downloadExtension);
                    }
                    // After the last failed attempt the user is told, the UI is cleared and
                    // ResetControlStates runs; the chain stops here.
                    MessageBox.Show(Resources.stringMessageBoxSetupDownloadFailed, Resources.stringMessageBoxDownloadTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    primaryAttempts = 0;
                    progressBar.Value = 0;
                    bytesLabel.Text = Resources.stringLabelSize;
                    speedLabel.Text = Resources.stringLabelSpeed;
                    percentLabel.Text = Resources.stringLabelProgress;
                    statusGroup.Text = Resources.stringGroupBoxDownloading;
                    ResetControlStates();
                }
                return;
            }

            // Logs the completed setup download with the current short time and a blank separator
            // line before moving on.
            using (StreamWriter w = CreateStreamWriter(JoinStrings(GetStartupPath(), Resources.stringTextFilename), true))
            {
                w.WriteLine(Resources.stringTextSetupDownloaded, DateTime.Now.ToShortTimeString());
                w.WriteLine("");
                w.Close();
            }

            // Only a length-verified, uncancelled setup download reaches this call and moves the
            // chain on.
            StartPrimaryDownload();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ResetControlStates();
        }
    }

    /// <summary>
    /// Starts the primary download only when KeepOpen is checked; otherwise it goes straight to the
    /// fallback stage. The primary download's completion is handled by OnPrimaryDownloadCompleted.
    /// </summary>
    private void StartPrimaryDownload()
    {
        try
        {
            if (IsCheckBoxChecked(KeepOpen))
            {
                // The group caption is written only when it differs, so a retry that calls this
                // method again leaves an already-set caption alone.
                if (StringNotEquals(GetControlText(statusGroup), Resources.stringGroupBoxPrimary))
                {
                    SetControlText(statusGroup, Resources.stringGroupBoxPrimary);
                }

                using (StreamWriter w = CreateStreamWriter(JoinStrings(GetStartupPath(), Resources.stringTextFilename), true))
                {
                    w.WriteLine(Resources.stringTextSelectedZ, DateTime.Now.ToShortTimeString());
                    w.Close();
                }

                ReadConfig(Resources.stringPrimaryConfigKey);

                // Both handlers are attached and the stopwatch is started before
                // DownloadFileAsync, so the first progress event already has elapsed time for its
                // speed figure.
                using (webClient = new WebClient())
                {
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnPrimaryDownloadCompleted);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnPrimaryProgressChanged);
                    downloadStopwatch.Start();
                    // The target path joins the startup path, file name and extension with no
                    // separator added between them.
                    webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Resources.stringPrimaryFileName + downloadExtension);
                }
                return;
            }

            StartFallbackDownload();
        }
        catch (Exception ex)
        {
            // Clears the shared client field after a failed start and resets the controls, which
            // ends the chain.
            webClient = null;
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ResetControlStates();
        }
    }

    /// <summary>
    /// Computes speed as bytes received divided by 1024 and by elapsed seconds, giving KB per
    /// second. For example, 2,097,152 bytes after 4 s shows 512. Sizes are shown in MB, so
    /// 5,242,880 bytes shows as 5.
    /// </summary>
    private void OnPrimaryProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Resources.stringLabelSpeedFormat, (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Resources.stringNumberFormat));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Resources.stringPercentSuffix;
        bytesLabel.Text = string.Format(Resources.stringLabelSizeFormat, (e.BytesReceived / 1024d / 1024d).ToString(Resources.stringNumberFormat), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Resources.stringNumberFormat));
        // Stores the expected size that the completion handler compares with the file length on
        // disk.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Follows the same steps as the setup completion handler, but for the primary file; it moves
    /// on to StartFallbackDownload on success.
    /// </summary>
    private void OnPrimaryDownloadCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(downloadStopwatch);
            SetProgressValue(progressBar, 0);

            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Resources.stringMessageBoxDownloadFailed, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Resources.stringPrimaryFileName, downloadExtension)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Resources.stringPrimaryFileName, downloadExtension));
                }
            }
            else if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessageBoxWithDefault(Resources.stringMessageBoxDownloadCancelled, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(JoinThreeStrings(GetStartupPath(), Resources.stringPrimaryFileName, downloadExtension)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Resources.stringPrimaryFileName, downloadExtension));
                }
            }

            SetControlText(bytesLabel, Resources.stringLabelSize);
            SetControlText(speedLabel, Resources.stringLabelSpeed);
            SetControlText(percentLabel, Resources.stringLabelProgress);
            SetControlText(statusGroup, Resources.stringGroupBoxDownloading);

            if (IsCancelled(e))
            {
                return;
            }

            if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Resources.stringPrimaryFileName, downloadExtension))) != totalBytes)
            {
                // batchIndex is the primary stage's retry counter, with the same two-retry limit
                // and the same reset to 0 on final failure as primaryAttempts.
                if (batchIndex < 2)
                {
                    batchIndex++;
                    if (File.Exists(Application.StartupPath + Resources.stringPrimaryFileName + downloadExtension))
                    {
                        File.Delete(Application.StartupPath + Resources.stringPrimaryFileName + downloadExtension);
                    }
                    statusGroup.Text = Resources.stringGroupBoxRetry;
                    // A retry restarts the whole primary stage, so the log line and the ReadConfig
                    // call are repeated.
                    StartPrimaryDownload();
                }
                else
                {
                    if (File.Exists(Application.StartupPath + Resources.stringPrimaryFileName + downloadExtension))
                    {
                        File.Delete(Application.StartupPath + Resources.stringPrimaryFileName + downloadExtension);
                    }
                    MessageBox.Show(Resources.stringMessageBoxPrimaryDownloadFailed, Resources.stringMessageBoxDownloadTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    batchIndex = 0;
                    progressBar.Value = 0;
                    bytesLabel.Text = Resources.stringLabelSize;
                    speedLabel.Text = Resources.stringLabelSpeed;
                    percentLabel.Text = Resources.stringLabelProgress;
                    statusGroup.Text = Resources.stringGroupBoxDownloading;
                    ResetControlStates();
                }
                return;
            }

            using (StreamWriter w = CreateStreamWriter(JoinStrings(GetStartupPath(), Resources.stringTextFilename), true))
            {
                w.WriteLine(Resources.stringTextPrimaryDownloaded, DateTime.Now.ToShortTimeString());
                w.WriteLine("");
                w.Close();
            }

            // Only a verified primary file reaches this call; a failure or cancellation never
            // starts the fallback.
            StartFallbackDownload();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ResetControlStates();
        }
    }

    /// <summary>
    /// Starts the fallback download when AutoStart is checked. Otherwise it hands over to
    /// StartSfcDownload, so that stage also runs when both earlier checkboxes are unchecked.
    /// </summary>
    private void StartFallbackDownload()
    {
        if (IsCheckBoxChecked(AutoStart))
        {
            try
            {
                if (StringNotEquals(GetControlText(statusGroup), Resources.stringGroupBoxFallback))
                {
                    SetControlText(statusGroup, Resources.stringGroupBoxFallback);
                }

                using (StreamWriter w = CreateStreamWriter(JoinStrings(GetStartupPath(), Resources.stringTextFilename), true))
                {
                    w.WriteLine(Resources.stringTextFallbackSelected, DateTime.Now.ToShortTimeString());
                    w.Close();
                }

                // A 64-bit OS reads the 64-bit config key and saves under the 64-bit file name.
                // Any other OS falls through to the 32-bit key and file name below.
                if (Environment.Is64BitOperatingSystem)
                {
                    ReadConfig(Resources.stringFallbackConfigKey64);

                    using (webClient = new WebClient())
                    {
                        webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnFallbackDownloadCompleted);
                        webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnFallbackProgressChanged);
                        downloadStopwatch.Start();
                        webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Resources.stringFallbackFileName64 + downloadExtension);
                    }
                    return;
                }

                ReadConfig(Resources.stringFallbackConfigKey32);

                using (webClient = new WebClient())
                {
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnFallbackDownloadCompleted);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnFallbackProgressChanged);
                    downloadStopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Resources.stringFallbackFileName32 + downloadExtension);
                }
            }
            catch (Exception ex)
            {
                // A failure while starting either variant clears the client, shows the message and
                // resets the controls.
                webClient = null;
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                ResetControlStates();
            }
        }
        else
        {
            StartSfcDownload();
        }
    }

    /// <summary>
    /// Uses the same speed, percent and size math as the primary handler, and overwrites the same
    /// shared totalBytes for the fallback file's length check.
    /// </summary>
    private void OnFallbackProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Resources.stringLabelSpeedFormat, (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Resources.stringNumberFormat));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Resources.stringPercentSuffix;
        bytesLabel.Text = string.Format(Resources.stringLabelSizeFormat, (e.BytesReceived / 1024d / 1024d).ToString(Resources.stringNumberFormat), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Resources.stringNumberFormat));
        totalBytes = e.TotalBytesToReceive;
    }
}
