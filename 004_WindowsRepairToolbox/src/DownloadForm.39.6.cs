/*
 * Runs a chain of zip downloads for the form. Each step starts a WebClient file download into a
 * path under the startup folder, and a progress handler updates the speed, percent and size labels
 * and records the expected size in totalBytes. A completion handler then checks the saved file
 * against that size. On a mismatch it deletes the file and restarts the same step, with counter73
 * and counter74 limiting the retries. On a match it extracts each zip entry into a folder under
 * the startup path, writes a timestamped line to a log file and moves on; CheckBox6 and CheckBox5
 * pick the next step, and ApplyUpdate is the last fall-through.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler whose retry path is DownloadToTempFile; on success it extracts the zip
    /// and hands over to StartDownload8. Any exception is shown in a message box and ResetInterface
    /// restores the form.
    /// </summary>
    private void OnExtractCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            // A cancelled download shows one of two messages depending on whether the internet is
            // reachable, and in both cases removes any partial file.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bz<string>(591814608u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bw<string>(4034292738u), fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1000735807u), fileName2));
                }
            }
            if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bu<string>(175133834u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1010281591u), fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bv<string>(1000735807u), fileName2));
                }
            }
            // The labels are cleared before the cancel return, so a cancelled run leaves no stale
            // progress on screen.
            SetControlText(bytesLabel, Module.bx<string>(2184809037u));
            SetControlText(speedLabel, Module.bz<string>(977685612u));
            SetControlText(percentLabel, Module.bx<string>(4014005381u));
            SetControlText(statusGroup, Module.bu<string>(2382046906u));
            if (IsCancelled(e))
            {
                return;
            }
            // totalBytes was last set by a progress handler, so a saved file whose length differs
            // from the reported total counts as a failed download.
            if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1010281591u), fileName2))) != totalBytes)
            {
                // With counter73 starting at 0, two retries run (0 to 1, then 1 to 2). The third
                // mismatch takes the else branch, which reports the error and resets the counter
                // to 0 so a later run gets its retries again.
                if (counter73 < 2)
                {
                    counter73++;
                    // The bad file is removed before the download starts again.
                    if (File.Exists(Application.StartupPath + Module.bw<string>(4034292738u) + fileName2))
                    {
                        File.Delete(Application.StartupPath + Module.bu<string>(2847201290u) + fileName2);
                    }
                    statusGroup.Text = Module.bw<string>(3265648893u);
                    DownloadToTempFile();
                }
                else
                {
                    MessageBox.Show(Module.bu<string>(2804041578u), Module.bw<string>(1741390623u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    counter73 = 0;
                    bytesLabel.Text = Module.bu<string>(2042685920u);
                    progressBar.Value = 0;
                    speedLabel.Text = Module.bv<string>(2976502188u);
                    percentLabel.Text = Module.bv<string>(735065229u);
                    statusGroup.Text = Module.bx<string>(818645703u);
                    ResetInterface();
                }
                // Returning here means a file with the wrong size is never opened as a zip.
                return;
            }
            string zipPath = JoinThreeStrings(GetStartupPath(), Module.bx<string>(1010281591u), fileName2);
            string extractDir = CombinePaths(GetStartupPath(), Module.bw<string>(4286562067u));
            // The using blocks dispose the zip and the enumerator even if an entry fails to
            // extract; that exception then reaches the catch below.
            using (ZipFile zip = ReadZipFile(zipPath))
            {
                using (IEnumerator<ZipEntry> entries = GetZipEntries(zip))
                {
                    while (MoveNextEntry(entries))
                    {
                        ExtractEntry(entries.Current, extractDir);
                    }
                }
            }
            // Writes a line stamped with the current short time, plus an empty line, to a log file
            // under the startup path.
            using (StreamWriter writer = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bx<string>(2340639468u)), true))
            {
                writer.WriteLine(Module.bu<string>(2579902525u), DateTime.Now.ToShortTimeString());
                writer.WriteLine("");
                writer.Close();
            }
            // Reached only after a size match and full extraction; this starts the next step in
            // the chain.
            StartDownload8();
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
            ResetInterface();
        }
    }

    /// <summary>
    /// Runs the CheckBox6 step when that box is ticked. Otherwise it falls through to
    /// StartFreshDownload for CheckBox5, or to ApplyUpdate when neither is ticked, so unticked
    /// steps are skipped.
    /// </summary>
    private void StartDownload8()
    {
        if (IsChecked(CheckBox6))
        {
            try
            {
                LoadConfig(Module.bv<string>(2042462778u));
                // The status text is replaced only when it differs from the value the retry path
                // in OnDownloadCompleted50 writes before calling here, so a retry keeps its own
                // status.
                if (AreNotEqual(GetControlText(statusGroup), Module.bv<string>(2103604707u)))
                {
                    SetControlText(statusGroup, Module.bu<string>(2020039401u));
                }
                using (StreamWriter writer = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bw<string>(1028362009u)), true))
                {
                    writer.WriteLine(Module.bz<string>(3971364007u), DateTime.Now.ToShortTimeString());
                    writer.Close();
                }
                // DownloadFileAsync returns at once. The result arrives through
                // OnDownloadCompleted50 and progress through OnDownloadProgressChanged40, whose
                // speed is measured from the stopwatch started here.
                using (webClient = new WebClient())
                {
                    webClient.DownloadFileCompleted += OnDownloadCompleted50;
                    webClient.DownloadProgressChanged += OnDownloadProgressChanged40;
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(sourceUrl2), Application.StartupPath + Module.bv<string>(2160265801u) + fileName2);
                }
            }
            catch (Exception ex)
            {
                // webClient is set to null so the field does not keep the client from the failed
                // attempt.
                webClient = null;
                MessageBox.Show(ex.Message);
                ResetInterface();
            }
        }
        else if (CheckBox5.Checked)
        {
            StartFreshDownload();
        }
        else
        {
            ApplyUpdate();
        }
    }

    /// <summary>
    /// Speed is bytes divided by 1024 and by the elapsed seconds, giving kilobytes per second:
    /// 2,048,000 bytes after 4 seconds shows 500. Sizes divide by 1024 twice, so 5,242,880 bytes
    /// shows as 5 megabytes.
    /// </summary>
    private void OnDownloadProgressChanged40(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.bx<string>(2841515515u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bw<string>(1096754646u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bx<string>(1737066491u);
        bytesLabel.Text = string.Format(Module.bu<string>(2208341395u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bz<string>(2016324614u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bu<string>(613955961u)));
        // The completion handler compares the saved file with this value, so it is refreshed on
        // every progress event.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the StartDownload8 download. It makes the same cancel and size checks
    /// as OnExtractCompleted but uses its own retry counter, counter74. After extraction it moves
    /// to the CheckBox5 step or to ApplyUpdate.
    /// </summary>
    private void OnDownloadCompleted50(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);
            // A cancel without internet only shows a message. The partial file is deleted only in
            // the online cancel case below.
            if (IsCancelled(e) && !IsInternetAvailable())
            {
                ShowMessage(Module.bw<string>(1682463347u));
            }
            if (IsCancelled(e) && IsInternetAvailable())
            {
                ShowMessage(Module.bx<string>(335480823u));
                if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(771502977u), fileName2)))
                {
                    DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bx<string>(771502977u), fileName2));
                }
            }
            SetControlText(bytesLabel, Module.bv<string>(2727453637u));
            SetControlText(speedLabel, Module.bw<string>(984818023u));
            SetControlText(percentLabel, Module.bv<string>(735065229u));
            SetControlText(statusGroup, Module.bw<string>(3460655282u));
            if (IsCancelled(e))
            {
                return;
            }
            if (GetFileInfoLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bx<string>(771502977u), fileName2))) != totalBytes)
            {
                // The test is written the other way round from OnExtractCompleted but has the same
                // effect: with counter74 starting at 0, two retries run before this branch reports
                // the error and resets it to 0.
                if (counter74 >= 2)
                {
                    MessageBox.Show(Module.bw<string>(1430194018u), Module.bz<string>(2778416964u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    counter74 = 0;
                    progressBar.Value = 0;
                    bytesLabel.Text = Module.bv<string>(2727453637u);
                    speedLabel.Text = Module.bz<string>(977685612u);
                    percentLabel.Text = Module.bz<string>(2327165145u);
                    statusGroup.Text = Module.bu<string>(2382046906u);
                    ResetInterface();
                }
                else
                {
                    counter74++;
                    if (File.Exists(Application.StartupPath + Module.bz<string>(2635838885u) + fileName2))
                    {
                        File.Delete(Application.StartupPath + Module.bu<string>(736112444u) + fileName2);
                    }
                    // This status text matches the value StartDownload8 checks for, so
                    // StartDownload8 keeps it rather than overwriting it.
                    statusGroup.Text = Module.bv<string>(2103604707u);
                    StartDownload8();
                }
                return;
            }
            string zipPath = JoinThreeStrings(GetStartupPath(), Module.bz<string>(2635838885u), fileName2);
            string extractDir = CombinePaths(GetStartupPath(), Module.bx<string>(3853716667u));
            using (ZipFile zip = ReadZipFile(zipPath))
            {
                using (IEnumerator<ZipEntry> entries = GetZipEntries(zip))
                {
                    while (MoveNextEntry(entries))
                    {
                        ExtractEntry(entries.Current, extractDir);
                    }
                }
            }
            using (StreamWriter writer = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bw<string>(1028362009u)), true))
            {
                writer.WriteLine(Module.bu<string>(4030939723u), DateTime.Now.ToShortTimeString());
                writer.WriteLine("");
                writer.Close();
            }
            // Same fall-through order as StartDownload8, minus the CheckBox6 step that just
            // finished.
            if (CheckBox5.Checked)
            {
                StartFreshDownload();
            }
            else
            {
                ApplyUpdate();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
            ResetInterface();
        }
    }

    /// <summary>
    /// Starts the CheckBox5 download, and its completion goes to OnDownloadCompleted51. It makes no
    /// checkbox test of its own because both callers check CheckBox5 before calling it. Failures
    /// clear webClient and reset the form the same way as in StartDownload8.
    /// </summary>
    private void StartFreshDownload()
    {
        try
        {
            LoadConfig(Module.bx<string>(1295697843u));
            if (AreNotEqual(GetControlText(statusGroup), Module.bv<string>(2221696178u)))
            {
                SetControlText(statusGroup, Module.bw<string>(2698870914u));
            }
            using (StreamWriter writer = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bz<string>(675425758u)), true))
            {
                writer.WriteLine(Module.bv<string>(3589222791u), DateTime.Now.ToShortTimeString());
                writer.Close();
            }
            using (webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += OnDownloadCompleted51;
                webClient.DownloadProgressChanged += OnFreshDownloadProgress;
                stopwatch.Start();
                webClient.DownloadFileAsync(new Uri(sourceUrl2), Application.StartupPath + Module.bx<string>(776727506u) + fileName2);
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            MessageBox.Show(ex.Message);
            ResetInterface();
        }
    }

    /// <summary>
    /// Makes the same label updates and totalBytes refresh as OnDownloadProgressChanged40, for the
    /// client started by StartFreshDownload.
    /// </summary>
    private void OnFreshDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.bw<string>(1585910014u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.bu<string>(886395230u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bz<string>(3892086439u);
        bytesLabel.Text = string.Format(Module.bw<string>(1953428011u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bz<string>(2016324614u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bx<string>(365678628u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
