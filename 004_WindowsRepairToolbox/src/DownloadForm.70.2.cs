/*
 * Runs two chained download stages, each fetching a zip archive into the application folder under
 * the name held in fileName2. Each stage's progress handler updates the speed, size and percent
 * labels and stores the expected size in totalBytes. The matching completion handler compares that
 * value with the file on disk. On a mismatch the stage restarts, up to a retry counter. On a match
 * the archive is unpacked with every entry path checked, a timestamped line is appended to a log
 * file, and control passes to the next stage as chosen by the alertPopupCheck and alertSoundCheck
 * checkboxes.
 */
using Ionic.Zip;
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Speed is bytes received divided by 1024 and by the seconds elapsed on stopwatch, so
    /// 2,048,000 bytes after 4 s shows 500. The size label divides by 1024 twice, so 5,242,880
    /// bytes shows 5.
    /// </summary>
    void UpdateProgressDisplay(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.bn<string>(294455189u), (e.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds).ToString(Module.bq<string>(3340416975u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.br<string>(2142521594u);
        sizeLabel.Text = string.Format(Module.bq<string>(116565489u), (object)(e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bn<string>(3482651661u)), (object)(e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bp<string>(4106317881u)));
        // FinishUpdate reads the value left by the last progress event to decide whether the file
        // on disk is complete.
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the first stage: it clears the progress display, stops on
    /// cancellation, retries on a size mismatch, and otherwise unpacks the archive and moves on to
    /// StartDownload8.
    /// </summary>
    void FinishUpdate(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            bdp(stopwatch);
            progressBar.Value = 0;
            // On cancellation the partial file is deleted, and the message shown depends on
            // whether HasInternetConnection reports a connection.
            if (e.Cancelled)
            {
                if (HasInternetConnection())
                {
                    if (HasInternetConnection())
                    {
                        MessageBox.Show(Module.bq<string>(1553332236u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        if (File.Exists(Application.StartupPath + Module.bn<string>(3451907608u) + fileName2))
                        {
                            File.Delete(Application.StartupPath + Module.bq<string>(904420055u) + fileName2);
                        }
                    }
                }
                else
                {
                    MessageBox.Show(Module.bp<string>(3477062679u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (File.Exists(Application.StartupPath + Module.bp<string>(473607150u) + fileName2))
                    {
                        File.Delete(Application.StartupPath + Module.br<string>(4000630524u) + fileName2);
                    }
                }
            }
            sizeLabel.Text = Module.br<string>(3923652412u);
            speedLabel.Text = Module.bq<string>(1143773315u);
            percentLabel.Text = Module.bp<string>(1589297073u);
            statusGroup.Text = Module.bq<string>(4256361376u);
            // The labels are reset before this return, so a cancelled download still leaves a
            // cleared display.
            if (e.Cancelled)
            {
                return;
            }
            // A file length that differs from the last reported TotalBytesToReceive counts as a
            // broken download.
            if (new FileInfo(Application.StartupPath + Module.bp<string>(473607150u) + fileName2).Length != totalBytes)
            {
                // If mainRetryCount starts at zero, the first two mismatches retry (0→1, 1→2) and
                // the third gives up and resets the counter to 0, so a later run starts fresh.
                if (mainRetryCount >= 2)
                {
                    if (File.Exists(Application.StartupPath + Module.bo<string>(4073454529u) + fileName2))
                    {
                        File.Delete(Application.StartupPath + Module.bp<string>(473607150u) + fileName2);
                    }
                    MessageBox.Show(Module.bq<string>(1158807567u), Module.br<string>(2268349961u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    mainRetryCount = 0;
                    progressBar.Value = 0;
                    sizeLabel.Text = Module.bn<string>(106565336u);
                    speedLabel.Text = Module.bo<string>(971633029u);
                    percentLabel.Text = Module.bq<string>(205874922u);
                    statusGroup.Text = Module.br<string>(2728676489u);
                    axn();
                }
                else
                {
                    // The partial file is removed before restarting, so the next attempt writes a
                    // new file instead of reusing the broken one.
                    mainRetryCount = mainRetryCount + 1;
                    if (File.Exists(Application.StartupPath + Module.bn<string>(3451907608u) + fileName2))
                    {
                        File.Delete(Application.StartupPath + Module.bo<string>(4073454529u) + fileName2);
                    }
                    statusGroup.Text = Module.bo<string>(4170403521u);
                    StopProcessesAndDownload();
                }
                return;
            }
            string text = Application.StartupPath + Module.bn<string>(3451907608u) + fileName2;
            string path = bdd(Application.StartupPath, Module.bn<string>(444364276u));
            // Every entry is validated before it is written, so a bad entry throws before its own
            // extraction. Entries already extracted earlier in the loop stay on disk.
            using (ZipFile zip = ZipFile.Read(text))
            {
                foreach (ZipEntry entry in zip)
                {
                    EnsureEntryInsideFolder(path, entry.FileName);
                    entry.Extract(path);
                }
            }
            // The second StreamWriter argument opens the log in append mode, so each completed
            // stage adds lines instead of overwriting the file.
            using (StreamWriter streamWriter = new StreamWriter(bdd(Application.StartupPath, Module.bo<string>(3462415158u)), true))
            {
                streamWriter.WriteLine(Module.bn<string>(3379646352u), (object)DateTime.Now.ToShortTimeString());
                streamWriter.WriteLine("");
                streamWriter.Close();
            }
            // The next stage runs only after extraction and logging succeed. Any exception above
            // skips it and lands in the catch.
            StartDownload8();
        }
        catch (Exception ex)
        {
            // Every failure in this handler, including file access, zip reading and the entry-path
            // check, ends with the exception message and a call to axn.
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            axn();
        }
    }

    /// <summary>
    /// Throws if a zip entry name would resolve to a path outside baseFolder. For example, with
    /// root C:\app\out\, the entry ..\x.exe resolves to C:\app\x.exe, fails the prefix test and
    /// throws InvalidDataException.
    /// </summary>
    private static void EnsureEntryInsideFolder(string baseFolder, string entryName)
    {
        string root = Path.GetFullPath(baseFolder);
        // Without the trailing separator, a root of C:\app\out would wrongly accept
        // C:\app\outside\file as being inside it.
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }
        string target = Path.GetFullPath(Path.Combine(root, entryName));
        // Windows paths are case-insensitive, so the prefix test ignores case to avoid rejecting a
        // valid entry that differs only in letter case.
        if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
        {
            throw new InvalidDataException("Archive entry points outside the extraction folder: " + entryName);
        }
    }

    /// <summary>
    /// Starts the second stage only when alertPopupCheck is ticked. Otherwise it passes straight to
    /// StartDownload9 or ApplyUpdate2, depending on alertSoundCheck.
    /// </summary>
    void StartDownload8()
    {
        if (alertPopupCheck.Checked)
        {
            try
            {
                LoadConfig(Module.bq<string>(1550942692u));
                if (bex(statusGroup.Text, Module.bp<string>(1030454050u)))
                {
                    statusGroup.Text = Module.bo<string>(2763065013u);
                }
                // Logs the start of this stage with the current time, in the same file the
                // completion handlers append to.
                using (StreamWriter streamWriter = new StreamWriter(bdd(Application.StartupPath, Module.bo<string>(3462415158u)), true))
                {
                    streamWriter.WriteLine(Module.bp<string>(2458241653u), (object)DateTime.Now.ToShortTimeString());
                    streamWriter.Close();
                }
                // A new client is created on each call, so a retry from OnDownloadCompleted68 gets
                // fresh handler subscriptions instead of stacking them on one instance.
                webClient = new WebClient();
                using (WebClient client = webClient)
                {
                    webClient.DownloadFileCompleted += OnDownloadCompleted68;
                    webClient.DownloadProgressChanged += OnDownloadProgress9;
                    // The stopwatch starts just before the asynchronous download, so the speed
                    // shown by OnDownloadProgress9 is measured from this point.
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + Module.bn<string>(1721612481u) + fileName2);
                }
            }
            catch (Exception ex)
            {
                // The field is cleared so no half-initialised client stays referenced after a
                // failed start.
                webClient = null;
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                axn();
            }
        }
        else
        {
            if (alertSoundCheck.Checked)
            {
                StartDownload9();
            }
            else
            {
                ApplyUpdate2();
            }
        }
    }

    /// <summary>
    /// Same calculations as UpdateProgressDisplay. It also overwrites the shared totalBytes that
    /// OnDownloadCompleted68 checks.
    /// </summary>
    void OnDownloadProgress9(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.bo<string>(315752676u), (e.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds).ToString(Module.br<string>(1900631700u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bq<string>(4166454557u);
        sizeLabel.Text = string.Format(Module.br<string>(3671995678u), (object)(e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bp<string>(4106317881u)), (object)(e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.br<string>(3618069235u)));
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the second stage. It mirrors FinishUpdate but counts retries in
    /// altRetryCount and restarts through StartDownload8.
    /// </summary>
    void OnDownloadCompleted68(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            bdp(stopwatch);
            progressBar.Value = 0;
            if (e.Cancelled)
            {
                if (HasInternetConnection())
                {
                    if (HasInternetConnection())
                    {
                        MessageBox.Show(Module.bo<string>(338378706u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        if (File.Exists(Application.StartupPath + Module.bo<string>(4245001000u) + fileName2))
                        {
                            File.Delete(Application.StartupPath + Module.bo<string>(4245001000u) + fileName2);
                        }
                    }
                }
                else
                {
                    MessageBox.Show(Module.bp<string>(3477062679u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (File.Exists(Application.StartupPath + Module.br<string>(1888117943u) + fileName2))
                    {
                        File.Delete(Application.StartupPath + Module.bo<string>(4245001000u) + fileName2);
                    }
                }
            }
            sizeLabel.Text = Module.br<string>(3923652412u);
            speedLabel.Text = Module.br<string>(3851750488u);
            percentLabel.Text = Module.bo<string>(1928096644u);
            statusGroup.Text = Module.bn<string>(3786170111u);
            if (e.Cancelled)
            {
                return;
            }
            // As in FinishUpdate, the length on disk is compared with the total reported by the
            // last progress event.
            if (new FileInfo(Application.StartupPath + Module.br<string>(1888117943u) + fileName2).Length != totalBytes)
            {
                // This stage has a separate counter, so failures here don't use up the first
                // stage's retries.
                if (altRetryCount >= 2)
                {
                    if (File.Exists(Application.StartupPath + Module.bq<string>(3426739478u) + fileName2))
                    {
                        File.Delete(Application.StartupPath + Module.br<string>(1888117943u) + fileName2);
                    }
                    MessageBox.Show(Module.bq<string>(1158807567u), Module.bo<string>(1550859118u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    altRetryCount = 0;
                    progressBar.Value = 0;
                    sizeLabel.Text = Module.bo<string>(502520193u);
                    speedLabel.Text = Module.bq<string>(1143773315u);
                    percentLabel.Text = Module.bq<string>(205874922u);
                    statusGroup.Text = Module.bo<string>(3732967406u);
                    axn();
                }
                else
                {
                    altRetryCount = altRetryCount + 1;
                    if (File.Exists(Application.StartupPath + Module.bn<string>(1721612481u) + fileName2))
                    {
                        File.Delete(Application.StartupPath + Module.br<string>(1888117943u) + fileName2);
                    }
                    statusGroup.Text = Module.bq<string>(2548380707u);
                    // Retrying re-runs the whole start sequence, including LoadConfig and the
                    // start entry in the log.
                    StartDownload8();
                }
                return;
            }
            string text = Application.StartupPath + Module.bq<string>(3426739478u) + fileName2;
            string path = bdd(Application.StartupPath, Module.bq<string>(2380564590u));
            using (ZipFile zip = ZipFile.Read(text))
            {
                foreach (ZipEntry entry in zip)
                {
                    EnsureEntryInsideFolder(path, entry.FileName);
                    entry.Extract(path);
                }
            }
            using (StreamWriter streamWriter = new StreamWriter(bdd(Application.StartupPath, Module.bo<string>(3462415158u)), true))
            {
                streamWriter.WriteLine(Module.br<string>(2976044162u), (object)DateTime.Now.ToShortTimeString());
                streamWriter.WriteLine("");
                streamWriter.Close();
            }
            // After a successful unpack, the same checkbox choice as the else branch of
            // StartDownload8 decides the following step.
            if (alertSoundCheck.Checked)
            {
                StartDownload9();
            }
            else
            {
                ApplyUpdate2();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            axn();
        }
    }
}
