public partial class DownloadForm : System.Windows.Forms.Form
{
    /// <summary>
    /// Progress handler for the patch download. Speed is kilobytes per second: bytes received
    /// divided by 1024 and then by the elapsed seconds of downloadTimer. For example, 2,048,000
    /// bytes after 4 seconds gives 2000 / 4 = 500.
    /// </summary>
    private void OnPatchDownloadProgress(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.bo<string>(2275786637u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bp<string>(2488365336u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bp<string>(889609371u);
        // Received and total sizes are shown in megabytes, each byte count divided by 1024 twice.
        // For example, 5,242,880 bytes becomes 5 before formatting.
        sizeLabel.Text = string.Format(Module.bq<string>(3831679636u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(640948751u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bn<string>(818678890u)));
        // totalBytes keeps the last expected size the client reported, and the completion handler
        // compares the saved file's length against it. WebClient reports -1 when no length is
        // known, and a real file length can never equal that.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the patch download. A cancelled transfer shows a message and removes
    /// the partial archive. A file of the expected size is extracted and logged, and control then
    /// passes to StartAutoUpdateDownload. A file of the wrong size is downloaded again up to twice,
    /// after which the form returns to idle.
    /// </summary>
    private void ApplyUpdate(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            // These steps run before any branch, so every outcome, including a retry that starts a
            // new transfer, begins from a reset timer and an empty progress bar.
            ResetStopwatch(downloadTimer);
            SetProgressValue(progressBar, 0);
            if (IsCancelled(e))
            {
                // The message depends on whether a connection is available. Either way, the
                // partial archive is deleted so a later attempt does not find a stale file under
                // the same name.
                if (IsInternetAvailable())
                {
                    ShowMessageBox(Module.bq<string>(2971399921u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4126131547u), archiveName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bq<string>(4215751833u), archiveName));
                    }
                }
                else
                {
                    ShowMessageBox(Module.bq<string>(1107038985u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2819021288u), archiveName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(2819021288u), archiveName));
                    }
                }
            }
            else
            {
                SetControlText(sizeLabel, Module.bp<string>(2680720866u));
                SetControlText(speedLabel, Module.bn<string>(67114927u));
                SetControlText(percentLabel, Module.br<string>(2712800484u));
                SetControlText(statusGroup, Module.br<string>(3482469465u));
                // Comparing the file length with totalBytes is the only completeness test here, so
                // any size difference counts as a failed download.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(9221059u), archiveName))) == totalBytes)
                {
                    // The counter is cleared on success, so a later failure sequence again gets
                    // its full two retries.
                    downloadRetries = 0;
                    string archivePath = ConcatThreeStrings(GetStartupPath(), Module.bp<string>(4126131547u), archiveName);
                    string targetPath = ConcatStrings(GetStartupPath(), Module.bn<string>(3327840770u));
                    // Every entry is extracted into the target folder under the startup path. An
                    // exception from opening or extracting falls to the catch, which skips the log
                    // entry and the chained step.
                    using (Ionic.Zip.ZipFile zip = OpenZipFile(archivePath))
                    {
                        foreach (Ionic.Zip.ZipEntry entry in zip)
                        {
                            ExtractEntry(entry, targetPath);
                        }
                    }

                    // A start time and a blank line are appended to a log file under the startup
                    // folder.
                    using (System.IO.StreamWriter writer = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bo<string>(1706600367u)), true))
                    {
                        writer.WriteLine(Module.br<string>(511749914u), System.DateTime.Now.ToShortTimeString());
                        writer.WriteLine("");
                        writer.Close();
                    }

                    // A successful patch moves on to the auto-update stage, which uses the
                    // checkboxes to decide what runs next.
                    StartAutoUpdateDownload();
                }
                else if (downloadRetries < 2)
                {
                    downloadRetries++;
                    // The short archive is removed before retrying, so the new download writes a
                    // fresh file.
                    if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + Module.bp<string>(4126131547u) + archiveName))
                    {
                        System.IO.File.Delete(System.Windows.Forms.Application.StartupPath + Module.bn<string>(2819021288u) + archiveName);
                    }

                    statusGroup.Text = Module.bq<string>(2721659805u);
                    // This restarts the patch download, and its completion arrives back in this
                    // handler.
                    StopProcessesAndDownloadPatch();
                }
                else
                {
                    if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + Module.bn<string>(2819021288u) + archiveName))
                    {
                        System.IO.File.Delete(System.Windows.Forms.Application.StartupPath + Module.bn<string>(2819021288u) + archiveName);
                    }

                    System.Windows.Forms.MessageBox.Show(Module.bp<string>(1806030218u), Module.bo<string>(4080762198u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    // After giving up, the counter and all labels are reset so the next manual
                    // start begins from a known state.
                    downloadRetries = 0;
                    progressBar.Value = 0;
                    sizeLabel.Text = Module.bn<string>(2653990523u);
                    speedLabel.Text = Module.bo<string>(2502149522u);
                    percentLabel.Text = Module.bq<string>(2505309687u);
                    statusGroup.Text = Module.bo<string>(3739145942u);
                    ShowIdleState();
                }
            }
        }
        catch (System.Exception ex)
        {
            // Errors raised anywhere in the handler are shown and the form goes idle instead of
            // letting the exception escape the download event.
            System.Windows.Forms.MessageBox.Show(ex.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            ShowIdleState();
        }
    }

    /// <summary>
    /// Chooses the next stage from two checkboxes. With auto-update checked, a second archive is
    /// downloaded from downloadUrl2. Otherwise a checked cleanup box leads to
    /// DownloadInstallerUpdate, and if neither is checked the parameterless ApplyUpdate runs.
    /// </summary>
    private void StartAutoUpdateDownload()
    {
        if (GetCheckBoxChecked(AutoUpdateCheckBox))
        {
            try
            {
                LoadConfig(Module.bp<string>(3024142926u));
                // The status text is replaced only when it differs from one specific value, so
                // that text stays if it is already shown.
                if (StringNotEquals(GetControlText(statusGroup), Module.br<string>(2692192724u)))
                {
                    SetControlText(statusGroup, Module.bp<string>(2418970155u));
                }

                // Appends the start time to the log, using the same path lookup as the success
                // entry in OnAutoUpdateDownloadCompleted.
                using (System.IO.StreamWriter writer = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bq<string>(2081709085u)), true))
                {
                    writer.WriteLine(Module.bo<string>(2083943926u), System.DateTime.Now.ToShortTimeString());
                    writer.Close();
                }

                // The client is kept in the webClient field. Both handlers are attached before the
                // asynchronous call starts, so no progress or completion event is missed.
                // downloadTimer starts just before the transfer, so the speed is measured from
                // this download.
                using (webClient = new System.Net.WebClient())
                {
                    webClient.DownloadFileCompleted += OnAutoUpdateDownloadCompleted;
                    webClient.DownloadProgressChanged += OnAutoUpdateDownloadProgress;
                    downloadTimer.Start();
                    webClient.DownloadFileAsync(new System.Uri(downloadUrl2), System.Windows.Forms.Application.StartupPath + Module.bp<string>(1228032724u) + archiveName);
                }
            }
            catch (System.Exception ex)
            {
                // If the download cannot be started, the field is cleared, the error is shown and
                // the form returns to idle.
                webClient = null;
                System.Windows.Forms.MessageBox.Show(ex.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                ShowIdleState();
            }
        }
        else if (cleanupCheckBox.Checked)
        {
            DownloadInstallerUpdate();
            return;
        }
        else
        {
            ApplyUpdate();
        }
    }

    /// <summary>
    /// Same calculation as the patch progress handler. Because totalBytes is shared, it now holds
    /// this download's expected size for the size check on completion.
    /// </summary>
    private void OnAutoUpdateDownloadProgress(object sender, System.Net.DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.bq<string>(1451150871u), (GetBytesReceived(e) / 1024.0 / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bo<string>(900979836u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bp<string>(889609371u);
        sizeLabel.Text = string.Format(Module.bq<string>(3831679636u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bq<string>(640948751u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(1571479037u)));
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the auto-update archive, following the same steps as the patch
    /// handler. It keeps its own retry counter, extractRetries. On success it continues to
    /// DownloadInstallerUpdate or the parameterless ApplyUpdate, depending on the cleanup checkbox.
    /// </summary>
    private void OnAutoUpdateDownloadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(downloadTimer);
            SetProgressValue(progressBar, 0);
            if (IsCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    ShowMessageBox(Module.bn<string>(3275971376u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(3297122144u), archiveName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(3297122144u), archiveName));
                    }
                }
                else
                {
                    ShowMessageBox(Module.bn<string>(1233332792u), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(53056365u), archiveName)))
                    {
                        DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bn<string>(53056365u), archiveName));
                    }
                }
            }
            else
            {
                SetControlText(sizeLabel, Module.bn<string>(2653990523u));
                SetControlText(speedLabel, Module.bq<string>(1867163510u));
                SetControlText(percentLabel, Module.bq<string>(2505309687u));
                SetControlText(statusGroup, Module.bq<string>(1946652226u));
                // The same completeness test: the saved file must match the size last reported by
                // the progress handler.
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(1228032724u), archiveName))) == totalBytes)
                {
                    // Clearing extractRetries on success gives a later sequence its full two
                    // retries.
                    extractRetries = 0;
                    string archivePath = ConcatThreeStrings(GetStartupPath(), Module.br<string>(1171322151u), archiveName);
                    string targetPath = ConcatStrings(GetStartupPath(), Module.br<string>(1311437247u));
                    using (Ionic.Zip.ZipFile zip = OpenZipFile(archivePath))
                    {
                        foreach (Ionic.Zip.ZipEntry entry in zip)
                        {
                            ExtractEntry(entry, targetPath);
                        }
                    }

                    using (System.IO.StreamWriter writer = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bq<string>(2081709085u)), true))
                    {
                        writer.WriteLine(Module.bq<string>(2613700699u), System.DateTime.Now.ToShortTimeString());
                        writer.WriteLine("");
                        writer.Close();
                    }

                    // The cleanup checkbox picks the final stage, matching the choice
                    // StartAutoUpdateDownload makes when auto-update is off.
                    if (cleanupCheckBox.Checked)
                    {
                        DownloadInstallerUpdate();
                    }
                    else
                    {
                        ApplyUpdate();
                    }
                }
                else if (extractRetries < 2)
                {
                    extractRetries++;
                    if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + Module.br<string>(1171322151u) + archiveName))
                    {
                        System.IO.File.Delete(System.Windows.Forms.Application.StartupPath + Module.bn<string>(53056365u) + archiveName);
                    }

                    statusGroup.Text = Module.bn<string>(3212436722u);
                    // Restarting through StartAutoUpdateDownload depends on the auto-update box
                    // still being checked. If it was cleared, this call moves on to the next stage
                    // instead of downloading.
                    StartAutoUpdateDownload();
                }
                else
                {
                    if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + Module.br<string>(1171322151u) + archiveName))
                    {
                        System.IO.File.Delete(System.Windows.Forms.Application.StartupPath + Module.bn<string>(53056365u) + archiveName);
                    }

                    System.Windows.Forms.MessageBox.Show(Module.bq<string>(368737618u), Module.bp<string>(561600378u), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    // After the final failure, the counter and the labels return to their idle
                    // values before ShowIdleState.
                    extractRetries = 0;
                    progressBar.Value = 0;
                    sizeLabel.Text = Module.bn<string>(2653990523u);
                    speedLabel.Text = Module.br<string>(2350961781u);
                    percentLabel.Text = Module.bp<string>(1649964981u);
                    statusGroup.Text = Module.bq<string>(1946652226u);
                    ShowIdleState();
                }
            }
        }
        catch (System.Exception ex)
        {
            // Any error during extraction, logging or the chained call is reported here, and the
            // form goes idle.
            System.Windows.Forms.MessageBox.Show(ex.Message, "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            ShowIdleState();
        }
    }
}
