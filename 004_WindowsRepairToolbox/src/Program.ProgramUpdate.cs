/*
 * Runs a chain of downloads for the form and checks each file after it arrives. A download saves
 * fileName from sourceUrl into a folder under the startup path, and its progress handler records
 * the expected length in totalBytes. The shown completion handlers compare the saved file's length
 * with totalBytes. On a mismatch they delete the file and retry, up to a counter limit. On a match
 * they extract every zip entry, append a timestamped line to a text file, and start the next step,
 * which DownloadCheckBox and ApplyCheckBox choose. The steps share webClient, stopwatch,
 * totalBytes, fileName and sourceUrl, so they must run one at a time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Completion handler for a download whose retries go through CloseProcessesAndDownload. If the
    /// file checks out, it extracts the archive, logs the time and continues the chain through
    /// StartDownload8.
    /// </summary>
    private void OnVerifyCompleted(object sender, AsyncCompletedEventArgs At)
    {
        try
        {
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);

            // On cancel, the message shown depends on IsInternetAvailable, and any partial file
            // under the startup path is removed so a later run starts clean.
            if (IsCancelled(At))
            {
                if (IsInternetAvailable())
                {
                    ShowMessageBox(Module.ca<string>(4288562797u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.cb<string>(947668240u), fileName)))
                    { DeleteFile(JoinThreeStrings(GetStartupPath(), Module.ca<string>(3837792212u), fileName)); }
                }
                else
                {
                    ShowMessageBox(Module.ca<string>(2018262226u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1683098941u), fileName)))
                    { DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bz<string>(4088231568u), fileName)); }
                }
            }

            // The labels are cleared before the cancel check below, so the form is reset on both
            // the cancelled and the finished path.
            SetControlText(bytesLabel, Module.cb<string>(2179062197u));
            SetControlText(speedLabel, Module.cb<string>(2527160718u));
            SetControlText(percentLabel, Module.cc<string>(3525926197u));
            SetControlText(statusGroup, Module.cc<string>(3738441494u));

            // A cancelled transfer ends here, with no retry and no extraction.
            if (IsCancelled(At)) return;

            // totalBytes is the last TotalBytesToReceive seen by a progress handler. If 5,242,880
            // bytes were announced but the file holds 4,000,000, this retry branch runs.
            if (GetFileSize(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bx<string>(1683098941u), fileName))) != totalBytes)
            {
                // Starting from 0, the first two mismatches retry (0→1, 1→2) and the third gives
                // up. The counter is reset only when giving up, not after a success.
                if (AttemptCount >= 2)
                {
                    MessageBox.Show(Module.bz<string>(570481174u), Module.ca<string>(2822009739u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    AttemptCount = 0;

                    progressBar.Value = 0;
                    bytesLabel.Text = Module.cc<string>(1005658685u);
                    speedLabel.Text = Module.bz<string>(2578376930u);
                    percentLabel.Text = Module.bx<string>(3999527620u);
                    statusGroup.Text = Module.bz<string>(99776502u);

                    ResetControlStates();
                }
                else
                {
                    // Retry path: count the attempt, delete the short file, update the caption and
                    // start over.
                    AttemptCount++;

                    if (File.Exists(Application.StartupPath + Module.cc<string>(1112732828u) + fileName)) File.Delete(Application.StartupPath + Module.bz<string>(4088231568u) + fileName);

                    statusGroup.Text = Module.ca<string>(1141122314u);

                    CloseProcessesAndDownload();
                }

                // Returning here keeps a short or oversized archive from reaching the extraction
                // below.
                return;
            }

            string Archive = JoinThreeStrings(GetStartupPath(), Module.ca<string>(3837792212u), fileName);
            string NewName = JoinPaths(GetStartupPath(), Module.bx<string>(2796851174u));

            // The using blocks dispose the enumerator and the archive even if an entry fails to
            // extract. That exception then reaches the catch at the end of the method.
            using (ZipFile Zips = OpenZipFile(Archive))
            {
                using (IEnumerator<ZipEntry> Progress = GetZipEntryEnumerator(Zips))
                {
                    while (MoveNext(Progress)) { ExtractZipEntry(Progress.Current, NewName); }
                }
            }

            // The second argument true opens the file for appending, so each run adds a line
            // stamped with the current short time.
            using (StreamWriter Writer = CreateStreamWriter(JoinPaths(GetStartupPath(), Module.cb<string>(3802870357u)), true))
            {
                Writer.WriteLine(Module.ca<string>(1947169234u), DateTime.Now.ToShortTimeString());
                Writer.WriteLine("");
                Writer.Close();
            }

            // Extraction succeeded, so the chain moves on, still guarded by the checkboxes in
            // StartDownload8.
            StartDownload8();
        }
        catch (Exception Ex)
        {
            // Any failure during the check, extraction or logging shows the exception text and
            // re-enables the controls. It does not retry.
            MessageBox.Show(Ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

            ResetControlStates();
        }
    }

    /// <summary>
    /// If DownloadCheckBox is checked, this starts the download handled by OnDownloadCompleted49.
    /// Otherwise it falls through to the ApplyCheckBox step or to PrepareUpdate, the same order
    /// that OnDownloadCompleted49 follows after a success.
    /// </summary>
    private void StartDownload8()
    {
        if (IsChecked(DownloadCheckBox))
        {
            try
            {
                // LoadConfig runs before sourceUrl and fileName are read further down in this
                // method.
                LoadConfig(Module.cc<string>(985802966u));

                if (AreDifferent(GetControlText(statusGroup), Module.bx<string>(2206263792u)))
                { SetControlText(statusGroup, Module.bx<string>(3490328351u)); }

                using (StreamWriter Writer = CreateStreamWriter(JoinPaths(GetStartupPath(), Module.ca<string>(2238288523u)), true))
                {
                    Writer.WriteLine(Module.bz<string>(1171774519u), DateTime.Now.ToShortTimeString());
                    Writer.Close();
                }

                using (webClient = new WebClient())
                {
                    // Both handlers are attached before DownloadFileAsync, so no progress or
                    // completion event is raised before they are in place.
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted49);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged41);
                    webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.cc<string>(2689611668u) + fileName);

                    // The stopwatch starts after the call returns. The progress handler divides by
                    // its elapsed time to get the speed.
                    stopwatch.Start();
                }
            }
            catch (Exception Ex)
            {
                // Clearing webClient on failure leaves no reference to a client whose setup threw.
                webClient = null;

                MessageBox.Show(Ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                ResetControlStates();
            }
        }
        else if (ApplyCheckBox.Checked) BeginDownload2();
        else PrepareUpdate();
    }

    /// <summary>
    /// Speed is bytes received / 1024 / elapsed seconds. For example, 2,097,152 bytes after 4 s
    /// gives 512.
    /// </summary>
    private void OnDownloadProgressChanged41(object sender, DownloadProgressChangedEventArgs _a)
    {
        speedLabel.Text = string.Format
            (Module.ca<string>(74200193u),
            (GetBytesReceived(_a) / 1024d / GetElapsed(stopwatch).TotalSeconds).ToString(Module.cc<string>(2156875135u)));

        // ProgressPercentage feeds both the bar and the percent label, so the two always agree.
        progressBar.Value = _a.ProgressPercentage; percentLabel.Text = _a.ProgressPercentage.ToString() + Module.cc<string>(2782623254u);

        // Both byte counts are shown in mebibytes. For example, 3,145,728 bytes become 3.
        bytesLabel.Text = string.Format
            (Module.bz<string>(1683735766u),
            (_a.BytesReceived / 1024d / 1024d).ToString(Module.cc<string>(4146828848u)),
            (_a.TotalBytesToReceive / 1024d / 1024d).ToString(Module.cb<string>(556354636u)));

        // Overwritten on every event. The completion handler compares the file length with the
        // last value stored here.
        totalBytes = _a.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the download started by StartDownload8. It follows the same steps as
    /// OnVerifyCompleted, but retries through StartDownload8 and counts in Counter77. On success it
    /// continues with the ApplyCheckBox step or PrepareUpdate.
    /// </summary>
    private void OnDownloadCompleted49(object sender, AsyncCompletedEventArgs At)
    {
        try
        {
            ResetStopwatch(stopwatch);
            SetProgressValue(progressBar, 0);

            if (IsCancelled(At))
            {
                if (IsInternetAvailable())
                {
                    ShowMessageBox(Module.bx<string>(1870294334u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bx<string>(3115050421u), fileName)))
                    { DeleteFile(JoinThreeStrings(GetStartupPath(), Module.cb<string>(463875240u), fileName)); }
                }
                else
                {
                    ShowMessageBox(Module.cc<string>(1555670254u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.cc<string>(2689611668u), fileName)))
                    { DeleteFile(JoinThreeStrings(GetStartupPath(), Module.cc<string>(2689611668u), fileName)); }
                }
            }

            SetControlText(bytesLabel, Module.cc<string>(1005658685u));
            SetControlText(speedLabel, Module.ca<string>(1615238766u));
            SetControlText(percentLabel, Module.ca<string>(561648115u));
            SetControlText(statusGroup, Module.cb<string>(3599878938u));

            if (IsCancelled(At)) return;

            if (GetFileSize(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bx<string>(3115050421u), fileName))) != totalBytes)
            {
                // Counter77 is separate from AttemptCount, so this download gets its own budget of
                // two retries.
                if (Counter77 >= 2)
                {
                    MessageBox.Show(Module.bz<string>(570481174u), Module.cb<string>(4173034325u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    Counter77 = 0;

                    progressBar.Value = 0;
                    bytesLabel.Text = Module.bx<string>(4005143116u);
                    speedLabel.Text = Module.bz<string>(2578376930u);
                    percentLabel.Text = Module.bz<string>(2692730507u);
                    statusGroup.Text = Module.cc<string>(3738441494u);

                    ResetControlStates();
                }
                else
                {
                    Counter77++;

                    if (File.Exists(Application.StartupPath + Module.ca<string>(360720668u) + fileName)) File.Delete(Application.StartupPath + Module.cb<string>(463875240u) + fileName);

                    statusGroup.Text = Module.ca<string>(681229551u);

                    // The retry re-enters StartDownload8. If DownloadCheckBox has been unchecked
                    // since, the chain skips ahead instead of downloading again.
                    StartDownload8();
                }

                // Skips extraction after a size mismatch, whether or not a retry was started.
                return;
            }

            string Archive = JoinThreeStrings(GetStartupPath(), Module.cc<string>(2689611668u), fileName);
            string NewName = JoinPaths(GetStartupPath(), Module.cb<string>(4062645494u));

            using (ZipFile Zips = OpenZipFile(Archive))
            {
                using (IEnumerator<ZipEntry> Progress = GetZipEntryEnumerator(Zips))
                {
                    while (MoveNext(Progress)) { ExtractZipEntry(Progress.Current, NewName); }
                }
            }

            using (StreamWriter Writer = CreateStreamWriter(JoinPaths(GetStartupPath(), Module.bz<string>(506596227u)), true))
            {
                Writer.WriteLine(Module.cc<string>(2249096976u), DateTime.Now.ToShortTimeString());
                Writer.WriteLine("");
                Writer.Close();
            }

            // Same branch as StartDownload8's fallback, so a download that was skipped and one
            // that succeeded lead to the same next step.
            if (ApplyCheckBox.Checked) BeginDownload2();
            else PrepareUpdate();
        }
        catch (Exception Ex)
        {
            MessageBox.Show(Ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

            ResetControlStates();
        }
    }

    /// <summary>
    /// Starts the download handled by OnDownloadCompleted50 and OnDownloadProgressChanged42, using
    /// the same log-then-download pattern as StartDownload8.
    /// </summary>
    private void BeginDownload2()
    {
        try
        {
            LoadConfig(Module.cb<string>(676156090u));

            if (AreDifferent(GetControlText(statusGroup), Module.cc<string>(2178205894u)))
            { SetControlText(statusGroup, Module.bx<string>(418615460u)); }

            using (StreamWriter Writer = CreateStreamWriter(JoinPaths(GetStartupPath(), Module.bx<string>(2769733996u)), true))
            {
                Writer.WriteLine(Module.cc<string>(809312781u), DateTime.Now.ToShortTimeString());
                Writer.Close();
            }

            using (webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadCompleted50);
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnDownloadProgressChanged42);

                // Here the stopwatch starts before DownloadFileAsync, so the speed figure also
                // counts the time spent starting the request.
                stopwatch.Start();

                webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.bx<string>(150955677u) + fileName);
            }
        }
        catch (Exception Ex)
        {
            // On any setup failure, the client reference is dropped and the controls are
            // re-enabled. The chain stops at this step.
            webClient = null;

            MessageBox.Show(Ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);

            ResetControlStates();
        }
    }
}
