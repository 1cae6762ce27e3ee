/*
 * Starts or resumes a download of the file named by fileName into a folder under
 * Application.StartupPath, choosing config and folder by OS bitness. An existing copy is first
 * checked against a version string taken from a remote page: if current, it is handed to
 * RunInstaller; if stale, it is deleted and fetched again. The fresh fetch runs asynchronously
 * through the shared webClient field, with ReportDownloadProgress3 updating the labels from the
 * shared stopwatch and OnDownloadCompleted48 handling the end. When isBusy is set, failures are
 * appended to logText and BrowseButtonAdx is clicked instead of showing a dialog.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void StartUpdate2(object sender, EventArgs e)
    {
        try
        {
            // Refuses a second start while a transfer is running: it warns and returns before
            // startButton5 is disabled, so the button state is untouched.
            if (IsDownloading())
            {
                MessageBox.Show(Module.bq<string>(1121520630u), Module.bq<string>(3116396660u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            UpdateElapsedTimer();
            // A pending resume in busy mode only resets state and stops here; if ResetState
            // throws, the error is shown and execution falls through to the normal start path
            // below.
            if (isBusy && resumePending)
            {
                try
                {
                    ResetState();
                    resumePending = false;
                    return;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            ReadVersionInfo(Module.br<string>(3955699849u));
            // In busy mode one particular sourceUrl value skips all downloading and passes control
            // straight on through BrowseButtonAdx.
            if (isBusy && sourceUrl == Module.bo<string>(1650825007u))
            {
                BrowseButtonAdx.PerformClick();
                return;
            }
            // Every early exit below re-enables the button; only the path that starts
            // DownloadFileAsync leaves it disabled.
            startButton5.Enabled = false;
            // The 32-bit branch mirrors this one and differs only in the config key, version-page
            // address and folder string.
            if (Environment.Is64BitOperatingSystem)
            {
                LoadConfig(Module.br<string>(506351232u));
                // The version check happens only when a copy already exists; with no copy,
                // execution drops straight to the download below.
                if (File.Exists(Application.StartupPath + Module.bq<string>(2160775778u) + fileName))
                {
                    // Defaults to false, so with no connection or no regex match the existing file
                    // counts as current and is reused.
                    bool updateNeeded = false;
                    if (HasInternetConnection())
                    {
                        webClient = new WebClient();
                        using (webClient)
                        {
                            string versionPage = webClient.DownloadString(Module.bn<string>(2885082227u));
                            Match versionMatch = new Regex(Module.bq<string>(2541162274u)).Match(versionPage);
                            if (versionMatch.Success)
                            {
                                // The whole matched text, not a capture group, is compared with
                                // the local file by IsDownloadNeeded.
                                updateNeeded = IsDownloadNeeded(Application.StartupPath + Module.bn<string>(2291213069u) + fileName, versionMatch.Value);
                            }
                        }
                        // The using block has already disposed the client, so the field is cleared
                        // rather than left pointing at it.
                        webClient = null;
                    }
                    // Current copy: outside busy mode it goes to RunInstaller; in busy mode
                    // control moves on through BrowseButtonAdx.
                    if (!updateNeeded)
                    {
                        if (!isBusy)
                        {
                            startButton5.Enabled = true;
                            RunInstaller(Application.StartupPath + Module.bq<string>(4074456887u), fileName);
                            return;
                        }
                        startButton5.Enabled = true;
                        BrowseButtonAdx.PerformClick();
                        return;
                    }
                    // Stale copy: interactively the user picks Yes to delete and re-download, No
                    // to install the old copy, or Cancel (or closing the box) to stop. Busy or
                    // paused runs delete the old copy without asking.
                    if (!isBusy && !isPaused)
                    {
                        DialogResult answer = MessageBox.Show(Module.bo<string>(3617780471u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(4196363995u), Module.bp<string>(1479477955u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            startButton5.Enabled = true;
                            RunInstaller(Application.StartupPath + Module.bp<string>(2528375694u), fileName);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            startButton5.Enabled = true;
                            return;
                        }
                        File.Delete(Application.StartupPath + Module.br<string>(3311698931u) + fileName);
                    }
                    else
                    {
                        File.Delete(Application.StartupPath + Module.bn<string>(2291213069u) + fileName);
                    }
                }
            }
            else
            {
                LoadConfig(Module.bp<string>(3836318608u));
                if (File.Exists(Application.StartupPath + Module.br<string>(3311698931u) + fileName))
                {
                    bool updateNeeded = false;
                    if (HasInternetConnection())
                    {
                        webClient = new WebClient();
                        using (webClient)
                        {
                            string versionPage = webClient.DownloadString(Module.bo<string>(956137466u));
                            Match versionMatch = new Regex(Module.bq<string>(2541162274u)).Match(versionPage);
                            if (versionMatch.Success)
                            {
                                updateNeeded = IsDownloadNeeded(Application.StartupPath + Module.bp<string>(3084015929u) + fileName, versionMatch.Value);
                            }
                        }
                        webClient = null;
                    }
                    if (!updateNeeded)
                    {
                        if (!isBusy)
                        {
                            startButton5.Enabled = true;
                            RunInstaller(Application.StartupPath + Module.bq<string>(4074456887u), fileName);
                            return;
                        }
                        startButton5.Enabled = true;
                        BrowseButtonAdx.PerformClick();
                        return;
                    }
                    if (!isBusy && !isPaused)
                    {
                        DialogResult answer = MessageBox.Show(Module.br<string>(1390282254u) + Environment.NewLine + Environment.NewLine + Module.bq<string>(2438909440u), Module.bo<string>(1085448774u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (answer == DialogResult.No)
                        {
                            startButton5.Enabled = true;
                            RunInstaller(Application.StartupPath + Module.bp<string>(2528375694u), fileName);
                            return;
                        }
                        if (answer != DialogResult.Yes)
                        {
                            startButton5.Enabled = true;
                            return;
                        }
                        File.Delete(Application.StartupPath + Module.bp<string>(3084015929u) + fileName);
                    }
                    else
                    {
                        File.Delete(Application.StartupPath + Module.bo<string>(3852542428u) + fileName);
                    }
                }
            }
            // Creating targetPath here ensures it exists before any download starts.
            if (!Directory.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }
            // TryDownloadData acts as a pre-check on downloadUrl2; on failure, interactive runs
            // see an error box, while busy runs log a line and move on.
            if (!TryDownloadData(downloadUrl2))
            {
                if (!isBusy)
                {
                    MessageBox.Show(Module.bp<string>(1162042295u) + Environment.NewLine + Environment.NewLine + Module.bq<string>(838558079u), Module.bq<string>(3771929888u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bp<string>(3207063406u));
                    startButton5.Enabled = true;
                    return;
                }
                startButton5.Enabled = true;
                logText = logText + Module.bq<string>(1149199590u) + Environment.NewLine;
                BrowseButtonAdx.PerformClick();
                return;
            }
            // Handlers are attached before DownloadFileAsync so no progress or completion event is
            // missed, and the stopwatch starts just before the transfer because its elapsed time
            // is the divisor of the speed shown.
            if (Environment.Is64BitOperatingSystem)
            {
                LoadConfig(Module.bq<string>(2206177227u));
                webClient = new WebClient();
                using (webClient)
                {
                    webClient.DownloadFileCompleted += OnDownloadCompleted48;
                    webClient.DownloadProgressChanged += ReportDownloadProgress3;
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + Module.bn<string>(2291213069u) + fileName);
                }
            }
            else
            {
                LoadConfig(Module.bn<string>(1840941354u));
                webClient = new WebClient();
                using (webClient)
                {
                    webClient.DownloadFileCompleted += OnDownloadCompleted48;
                    webClient.DownloadProgressChanged += ReportDownloadProgress3;
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(downloadUrl2), Application.StartupPath + Module.bo<string>(3852542428u) + fileName);
                }
            }
        }
        catch (Exception ex)
        {
            // Any exception above lands here, including network errors from DownloadString; the
            // button is re-enabled in both cases.
            webClient = null;
            if (isBusy)
            {
                logText = logText + Module.bo<string>(186441368u) + Environment.NewLine;
                BrowseButtonAdx.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            startButton5.Enabled = true;
        }
    }

    /// <summary>
    /// Updates the speed, percent and size labels from each progress event. Speed is BytesReceived
    /// / 1024 / elapsed seconds, e.g. 2,097,152 bytes after 4 s gives 2048 / 4 = 512. If Elapsed is
    /// still zero, the double division yields Infinity or NaN instead of throwing.
    /// </summary>
    private void ReportDownloadProgress3(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.bn<string>(294455189u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bo<string>(773072441u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bq<string>(4166454557u);
        // Sizes are in MiB: 5,242,880 bytes gives 5,242,880 / 1024 / 1024 = 5. WebClient reports
        // TotalBytesToReceive as -1 when the server sends no length, so the total shows as a
        // negative number then.
        sizeLabel.Text = string.Format(Module.bn<string>(3788945318u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bo<string>(3672494300u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(2989800290u)));
        // Keeps the latest total in the totalBytes field, so it also holds -1 when the length is
        // unknown.
        totalBytes = e.TotalBytesToReceive;
    }
}
