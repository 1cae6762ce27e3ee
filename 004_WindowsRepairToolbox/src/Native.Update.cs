/*
 * Runs two download flows on the form, each started from a handler and finished by WebClient
 * events. Each flow refuses to start while a download is running (HasWebClient), loads a config,
 * ensures a folder under Application.StartupPath exists, and asks what to do if targetPath is
 * already there. It then pre-checks sourceUrl and starts DownloadFileAsync. The progress handlers
 * update the labels and store totalBytes, and OnDownloadCompleted14 uses totalBytes to verify the
 * first flow's file, retrying up to twice. The fields webClient, stopwatch, totalBytes and
 * AttemptCount are shared across these calls, and isBusy switches error reporting from message
 * boxes to logText entries plus button clicks.
 */
#region Используемые пространства имен
using System;
using System.IO;
using System.Net;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
#endregion

public partial class DownloadForm : Form
{
    /// <summary>
    /// First flow: while a download is active, OpenFileBrowseButton stays disabled, and
    /// OnDownloadCompleted14 re-enables it.
    /// </summary>
    private void StartDownload3()
    {
        try
        {
            // A non-null webClient marks a running download, so a second click shows a warning and
            // returns without touching any state.
            if (HasWebClient())
            {
                MessageBox.Show(
                    Module.bt<string>(1963726378u),
                    Module.bt<string>(4287903332u),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
                return;
            }

            // Every early return below re-enables this button; only a successfully started
            // download leaves it disabled.
            OpenFileBrowseButton.Enabled = false;
            LoadConfigXml(Module.bt<string>(3894422243u));

            if (!Directory.Exists(Application.StartupPath + Module.bt<string>(2916788208u))) Directory.CreateDirectory(Application.StartupPath + Module.bt<string>(2916788208u));

            // If the target file already exists, No launches the existing copy, Cancel (or closing
            // the dialog) just aborts, and Yes wipes the folder and downloads again.
            if (File.Exists(Application.StartupPath + Module.bw<string>(191237643u) + targetPath))
            {
                DialogResult result = MessageBox.Show(
                    Module.bv<string>(167657971u),
                    "ПОДТВЕРЖДЕНИЕ",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1);

                if (result == DialogResult.No)
                {
                    OpenFileBrowseButton.Enabled = true;
                    LaunchProcess(Application.StartupPath + Module.bw<string>(1581892339u), targetPath);
                    return;
                }

                if (result != DialogResult.Yes)
                {
                    OpenFileBrowseButton.Enabled = true;
                    return;
                }

                // The folder is deleted recursively and recreated so the new download lands in an
                // empty directory.
                Directory.Delete(Application.StartupPath + Module.bw<string>(1581892339u), true);
                Directory.CreateDirectory(Application.StartupPath + Module.bt<string>(2916788208u));
            }

            // When the pre-check fails, batch mode (isBusy) appends to logText and clicks
            // CloseButton2 instead of showing a dialog.
            if (!DownloadWithHeader(sourceUrl, Module.bt<string>(50889632u)))
            {
                if (isBusy)
                {
                    OpenFileBrowseButton.Enabled = true;
                    logText += Module.bu<string>(742806604u) + Environment.NewLine;
                    CloseButton2.PerformClick();
                    return;
                }

                MessageBox.Show("ВНИМАНИЕ!" + Environment.NewLine + Environment.NewLine + Module.bv<string>(3426736163u),
                    "ОШИБКА!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1,
                    0,
                    Module.bw<string>(68234435u));

                OpenFileBrowseButton.Enabled = true;
                return;
            }

            // Headers and both event handlers are attached before DownloadFileAsync so that the
            // first progress event is already handled.
            using (webClient = new WebClient())
            {
                webClient.Headers.Add(Module.bv<string>(3997086537u), Module.bs<string>(3842022711u));
                webClient.Headers.Add(Module.bw<string>(3262459258u), userAgent);
                webClient.Headers.Add(Module.bs<string>(3026095142u), Module.bu<string>(1880419032u));

                webClient.DownloadFileCompleted += OnDownloadCompleted14;
                webClient.DownloadProgressChanged += OnDownloadProgressChanged14;

                // The stopwatch starts just before the request, so the speed shown by the progress
                // handler measures from the start of the transfer.
                stopwatch.Start();
                webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.bv<string>(2042647398u) + targetPath);
            }
        }

        catch (Exception ex)
        {
            // Clearing webClient lets HasWebClient allow a new attempt after an exception.
            webClient = null;

            if (isBusy)
            {
                OpenFileBrowseButton.Enabled = true;
                logText += Module.bu<string>(742806604u) + Environment.NewLine;
                CloseButton2.PerformClick();
            }

            else MessageBox.Show(ex.Message);

            OpenFileBrowseButton.Enabled = true;
        }
    }

    /// <summary>
    /// Speed is average bytes per elapsed second, e.g. 512000 bytes after 4 s gives 500 / 4 =
    /// 125.00 Kb/s; sizes use 1024², so 3145728 bytes shows as 3.00 Mb.
    /// </summary>
    private void OnDownloadProgressChanged14(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format("Скорость: {0:0.00} Kb/s", e.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds);
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + "%";
        bytesLabel2.Text = string.Format(
            "{0:0.00} Mb из {1:0.00} Mb",
            e.BytesReceived / 1024.0 / 1024.0,
            e.TotalBytesToReceive / 1024.0 / 1024.0
        );

        // WebClient reports -1 here when the server sends no length; OnDownloadCompleted14 treats
        // a negative value as "cannot verify".
        totalBytes = e.TotalBytesToReceive;
    }

    /// <summary>
    /// Completion handler for the first flow: it handles cancellation, rethrows transfer errors,
    /// verifies the size, and either launches the file, retries, or reports corruption.
    /// </summary>
    private void OnDownloadCompleted14(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            // State is reset first so that a new download can start even if a later step throws.
            webClient = null;
            stopwatch.Reset();
            progressBar2.Value = 0;
            OpenFileBrowseButton.Enabled = true;

            // A cancelled download shows one of two messages depending on whether the Internet is
            // reachable, deletes the partial file if present, and resets batch state.
            if (e.Cancelled)
            {
                if (!IsInternetAvailable())
                {
                    MessageBox.Show("Ошибка: отсутствует подключение к Интернету...");

                    if (File.Exists(Application.StartupPath + Module.bv<string>(2042647398u) + targetPath)) File.Delete(Application.StartupPath + Module.bw<string>(191237643u) + targetPath);
                    if (isBusy) ResetRecordingState();
                }

                else
                {
                    MessageBox.Show(Module.bs<string>(350484343u));

                    if (File.Exists(Application.StartupPath + Module.bt<string>(2202253848u) + targetPath)) File.Delete(Application.StartupPath + Module.bs<string>(3687432631u) + targetPath);
                    if (isBusy) ResetRecordingState();
                }
            }

            bytesLabel2.Text = Module.bt<string>(1955965242u);
            speedLabel2.Text = Module.bs<string>(3939600832u);
            percentLabel2.Text = Module.bv<string>(3087092840u);
            messageLabel.Text = "";

            // Cancelled runs stop here, after the labels are reset and before the size check.
            if (e.Cancelled) return;

            // Rethrowing sends transfer errors into the catch below, so they are reported the same
            // way as any other exception.
            if (e.Error != null) throw e.Error;

            // Success if the length is unknown or matches: e.g. totalBytes 3145728 and a
            // 3145728-byte file passes, while a 3000000-byte file falls through to a retry.
            if (totalBytes < 0 || new FileInfo(Application.StartupPath + Module.bw<string>(191237643u) + targetPath).Length == totalBytes)
            {
                AttemptCount = 0;
                OpenFileBrowseButton.Enabled = true;

                // In batch mode success just closes via CloseButton2; interactively the downloaded
                // file is launched.
                if (isBusy) CloseButton2.PerformClick();
                else LaunchProcess(Application.StartupPath + Module.bt<string>(2916788208u), targetPath);
            }

            else if (AttemptCount < 2)
            {
                // Retries happen while AttemptCount is 0 or 1: the first mismatch sets it to 1,
                // the second to 2, and the third goes to the error branch.
                AttemptCount++;

                // The folder is removed so the retry starts without the corrupt file.
                if (Directory.Exists(Application.StartupPath + Module.bt<string>(2916788208u))) Directory.Delete(Application.StartupPath + Module.bs<string>(2165654255u), true);

                messageLabel.Text = Module.bw<string>(1065099254u);
                // PerformClick does nothing on a disabled button, so it is enabled for the click
                // and disabled again right after.
                OpenFileBrowseButton.Enabled = true;
                OpenFileBrowseButton.PerformClick();
                OpenFileBrowseButton.Enabled = false;
            }

            else
            {
                // Final failure after two retries: batch mode logs and closes, interactive mode
                // shows the "damaged file" dialog.
                if (isBusy)
                {
                    OpenFileBrowseButton.Enabled = true;
                    logText += Module.bv<string>(1783675122u) + Environment.NewLine;
                    CloseButton2.PerformClick();
                }

                else MessageBox.Show("ВНИМАНИЕ!" + Environment.NewLine + Environment.NewLine + "Файл был скачан повреждённым!",
                    "ОШИБКА!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Hand,
                    MessageBoxDefaultButton.Button1);

                // The counter returns to 0 so that the next download gets its own two retries.
                AttemptCount = 0;
                progressBar2.Value = 0;
                bytesLabel2.Text = Module.bv<string>(2914444656u);
                CloseButton2.PerformClick();
            }
        }

        catch (Exception ex)
        {
            // Any exception from the steps above, including a rethrown e.Error, ends up here and
            // is reported by mode.
            webClient = null;

            if (!isBusy) MessageBox.Show(ex.Message);

            else
            {
                OpenFileBrowseButton.Enabled = true;
                logText += Module.bv<string>(1783675122u) + Environment.NewLine;
                CloseButton2.PerformClick();
            }

            OpenFileBrowseButton.Enabled = true;
        }
    }

    /// <summary>
    /// Second flow: like StartDownload3, but it locks CloseButton2, checks connectivity first,
    /// pre-checks with DownloadFile, sends no custom headers, and finishes in DownloadCompleted2.
    /// </summary>
    private void OnActionClick(object sender, EventArgs e)
    {
        try
        {
            if (HasWebClient())
            {
                MessageBox.Show(
                    Module.bv<string>(2417737408u),
                    Module.bt<string>(4287903332u),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1);
                return;
            }

            CloseButton2.Enabled = false;
            LoadConfigXml(Module.bt<string>(494563181u));

            // Makes sure the target folder exists before the existing-file check and the download
            // write into it.
            if (!Directory.Exists(Application.StartupPath + Module.bs<string>(1129573162u))) Directory.CreateDirectory(Application.StartupPath + Module.bw<string>(3907910250u));

            if (File.Exists(Application.StartupPath + Module.bu<string>(2251584212u) + targetPath))
            {
                DialogResult result = MessageBox.Show(
                    Module.bw<string>(1056750384u),
                    "ПОДТВЕРЖДЕНИЕ",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1);

                if (result == DialogResult.No)
                {
                    CloseButton2.Enabled = true;
                    LaunchProcess(Application.StartupPath + Module.bw<string>(3907910250u), targetPath);
                    return;
                }

                if (result != DialogResult.Yes)
                {
                    CloseButton2.Enabled = true;
                    return;
                }

                Directory.Delete(Application.StartupPath + Module.bw<string>(3907910250u), true);
                Directory.CreateDirectory(Application.StartupPath + Module.bs<string>(1129573162u));
            }

            // When offline, batch mode resets state silently; interactively a Yes/No dialog can
            // start a program from the startup folder.
            if (!IsInternetAvailable())
            {
                if (isBusy)
                {
                    ResetRecordingState();
                    CloseButton2.Enabled = true;
                    return;
                }

                if (MessageBox.Show(
                    Module.bw<string>(1199145503u) + Environment.NewLine +
                    Environment.NewLine +
                    Module.bv<string>(2119040276u) + Environment.NewLine +
                    Environment.NewLine +
                    Module.bt<string>(3734285082u) + Environment.NewLine +
                    Module.bu<string>(3618111330u) + Environment.NewLine +
                    Module.bu<string>(1342886474u) + Environment.NewLine +
                    Module.bs<string>(4084323022u) + Environment.NewLine +
                    Module.bw<string>(2885367121u) + Environment.NewLine +
                    Module.bw<string>(977919340u) + Environment.NewLine +
                    Module.bv<string>(3970042647u) + Environment.NewLine +
                    Module.bs<string>(1456952953u) + Environment.NewLine +
                    Environment.NewLine +
                    Module.bu<string>(3624042679u),
                    Module.bv<string>(1806287302u),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    // Whether the launch succeeds or fails, CloseButton2 is re-enabled and the
                    // flow ends without downloading.
                    try
                    {
                        Process.Start(Application.StartupPath + Module.bs<string>(2162803760u));
                        CloseButton2.Enabled = true;
                    }

                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        CloseButton2.Enabled = true;
                    }

                    return;
                }

                CloseButton2.Enabled = true;
                return;
            }

            // On pre-check failure batch mode logs and clicks FilterUpButton, while interactive
            // mode shows an error dialog.
            if (!DownloadFile(sourceUrl))
            {
                if (!isBusy)
                {
                    MessageBox.Show("ВНИМАНИЕ!" + Environment.NewLine + Environment.NewLine + Module.bu<string>(3318267141u),
                        "ОШИБКА!",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1,
                        0,
                        Module.bw<string>(1827898755u));

                    CloseButton2.Enabled = true;
                    return;
                }

                CloseButton2.Enabled = true;
                logText += Module.bu<string>(4050794149u) + Environment.NewLine;
                FilterUpButton.PerformClick();
                return;
            }

            // No headers are set here, unlike the first flow, so the request goes out with
            // WebClient defaults.
            using (webClient = new WebClient())
            {
                webClient.DownloadFileCompleted += DownloadCompleted2;
                webClient.DownloadProgressChanged += OnSecondaryProgressChanged;

                stopwatch.Start();
                webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.bt<string>(3285697092u) + targetPath);
            }
        }

        catch (Exception ex)
        {
            // Clears webClient so that later clicks are not blocked, then reports the error by
            // mode.
            webClient = null;

            if (isBusy)
            {
                CloseButton2.Enabled = true;
                logText += Module.bu<string>(4050794149u) + Environment.NewLine;
                FilterUpButton.PerformClick();
            }

            else MessageBox.Show(ex.Message);

            CloseButton2.Enabled = true;
        }
    }

    /// <summary>
    /// Uses the same arithmetic as OnDownloadProgressChanged14 and also stores totalBytes.
    /// </summary>
    private void OnSecondaryProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format("Скорость: {0:0.00} Kb/s", e.BytesReceived / 1024.0 / stopwatch.Elapsed.TotalSeconds);
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage + "%";
        bytesLabel2.Text = string.Format("{0:0.00} Mb из {1:0.00} Mb", e.BytesReceived / 1024.0 / 1024.0, e.TotalBytesToReceive / 1024.0 / 1024.0);

        totalBytes = e.TotalBytesToReceive;
    }
}
