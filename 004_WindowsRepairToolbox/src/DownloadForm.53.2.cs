/*
 * Runs the update download for the form and keeps its controls and log in step with it. RunUpdate
 * asks for confirmation unless in quiet mode, then checks the work folder under the startup path:
 * it rebuilds the folder, runs an external check and shows its output, or asks the user what to
 * do. If the server answers, it starts an asynchronous WebClient download and stores the client in
 * downloadClient while the transfer runs. ReportDownloadProgress and HandleDownloadCompleted turn
 * WebClient progress and completion events into label and progress-bar updates. A finished
 * transfer goes on to a BackgroundWorker, while a cancelled or failed one resets the display and
 * re-enables the update button.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form {
    #region Events
    /// <summary>
    /// Runs for each WebClient progress event and refreshes the speed, percentage and size labels,
    /// using downloadTimer for the elapsed time.
    /// </summary>
    private void ReportDownloadProgress(object sender, DownloadProgressChangedEventArgs e) {
        // Speed in KB per second is bytes received / 1024 / elapsed seconds; for example,
        // 2,048,000 bytes after 4 seconds gives 500.
        speedLabel.Text = string.Format(
            Module.br<string>(3973011888u),
            (e.BytesReceived / 1024d / downloadTimer.Elapsed.TotalSeconds).ToString(Module.bn<string>(899768254u))
        );

        // ProgressPercentage is already 0 to 100, so it goes straight into the progress bar.
        downloadProgress.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bp<string>(3338598073u);
        // Both sizes are shown in megabytes, so 5,242,880 bytes shows as 5.
        bytesLabel.Text = string.Format(
            Module.br<string>(1329443479u),
            (e.BytesReceived / 1024d / 1024d).ToString(Module.br<string>(4006765944u)),
            (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bp<string>(2671074553u))
        );
    }

    /// <summary>
    /// Ends a download: on success it starts the follow-up preparation on a worker thread, and on
    /// cancel or error it resets the progress display.
    /// </summary>
    private void HandleDownloadCompleted(object sender, AsyncCompletedEventArgs e) {
        try {
            downloadTimer.Stop();
            // Clearing the field means later code no longer sees an active transfer.
            downloadClient = null;

            if (e.Cancelled || e.Error != null) {
                // A cancel or error the user asked for gets an information message; any other
                // failure gets an error icon. Both branches clear the same labels.
                if (IsAbortRequested()) {
                    MessageBox.Show(
                        Module.bn<string>(3442852752u),
                        "",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk,
                        MessageBoxDefaultButton.Button1
                    );
                    downloadProgress.Value = 0;
                    bytesLabel.Text = Module.br<string>(2422875169u);
                    speedLabel.Text = Module.bq<string>(2276774881u);
                    percentLabel.Text = Module.bo<string>(714427400u);
                } else {
                    MessageBox.Show(
                        Module.bq<string>(1843875150u),
                        "",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1
                    );
                    downloadProgress.Value = 0;
                    bytesLabel.Text = Module.bo<string>(2494356615u);
                    speedLabel.Text = Module.bn<string>(992591537u);
                    percentLabel.Text = Module.bq<string>(1855218488u);
                }

                statusLabel.Text = "";

                // In quiet mode nobody is there to react to the message, so the quiet run is wound
                // down here.
                if (quietMode)
                    FinishQuietRun();

                updateButton.Enabled = true;
            } else {
                // PrepareDownloadedUpdate runs off the UI thread, and HandlePreparationCompleted
                // runs when it finishes, so the form stays responsive.
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += PrepareDownloadedUpdate;
                worker.RunWorkerCompleted += HandlePreparationCompleted;
                worker.RunWorkerAsync();
            }
        } catch (Exception x) {
            downloadClient = null;

            MessageBox.Show(
                x.Message,
                "",
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1
            );

            updateButton.Enabled = true;

            if (quietMode)
                FinishQuietRun();
        }
    }

    /// <summary>
    /// Starts an update: confirm, check the existing work folder, then download if the server is
    /// reachable.
    /// </summary>
    private void RunUpdate(object sender, EventArgs e) {
        // The flag is set before the dialog, so even a Cancel answer means the prompt is not shown
        // again on the next click.
        if (!quietMode && !userConfirmed) {
            userConfirmed = true;

            // Button2 is the default, so pressing Enter cancels.
            if (MessageBox.Show(
                Module.bn<string>(661380505u),
                Module.bp<string>(3441952500u),
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                return;
        }

        try {
            if (IsInstallBlocked()) {
                MessageBox.Show(
                    Module.bp<string>(1579900957u),
                    Module.bn<string>(2119579768u),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1
                );
                return;
            }

            LogNotice(Module.bn<string>(3195146095u));

            // In quiet mode, a RemoteVersion equal to this value ends the run by clicking the
            // close button.
            if (quietMode && RemoteVersion == Module.bo<string>(3919553673u)) {
                closeButton.PerformClick();
                return;
            }

            // Disabled to block a second run; each early return below turns it back on, but a
            // started download leaves it off.
            installButton.Enabled = false;

            // Three cases for the work folder: it is missing and gets created; it exists without
            // the file and is rebuilt; or it holds the file and gets checked.
            if (!Directory.Exists(Application.StartupPath + Module.bo<string>(2793240160u))) {
                Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(3414091648u));
            } else {
                LogStep(Module.bq<string>(828036600u));

                if (!File.Exists(Application.StartupPath + Module.bo<string>(4078360452u) + fileName)) {
                    Directory.Delete(Application.StartupPath + Module.bn<string>(252278034u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.br<string>(2961335528u));
                } else if (!CheckDownloadedFile(
                    Application.StartupPath + Module.bq<string>(2423515468u) + fileName,
                    downloadUrl,
                    Module.br<string>(650707276u),
                    Module.bq<string>(725946558u),
                    Module.br<string>(3361783797u))) {
                    // A failed check in quiet mode just closes, since no one can read the output.
                    if (quietMode) {
                        installButton.Enabled = true;
                        closeButton.PerformClick();
                        return;
                    }

                    // Writes a two-line script naming the work folder and the file, then runs it
                    // hidden.
                    using (StreamWriter sw = new StreamWriter(Application.StartupPath + Module.bn<string>(567405853u), false)) {
                        sw.WriteLine(Module.bq<string>(3062944961u) + Application.StartupPath + Module.bo<string>(2793240160u));
                        sw.WriteLine(fileName + Module.bq<string>(2024645751u) + Application.StartupPath + Module.bq<string>(2047332427u));
                        sw.Close();
                    }

                    Process.Start(new ProcessStartInfo() {
                        WindowStyle = ProcessWindowStyle.Hidden,
                        FileName = Application.StartupPath + Module.bp<string>(462365498u)
                    });

                    // Polls until the result file exists, pumping UI messages for about two
                    // seconds per pass so the window stays responsive.
                    while (!File.Exists(Application.StartupPath + Module.bq<string>(1181532965u))) {
                        DateTime waitStart = DateTime.Now;

                        while (DateTime.Now.Subtract(waitStart).Seconds < 2) {
                            Application.DoEvents();
                            Thread.Sleep(1);
                        }
                    }

                    // The file can exist while the script is still writing to it, so reading waits
                    // until it is no longer locked.
                    while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bo<string>(185653359u)))) {
                        DateTime waitStart = DateTime.Now;

                        while (DateTime.Now.Subtract(waitStart).Seconds < 2) {
                            Application.DoEvents();
                            Thread.Sleep(1);
                        }
                    }

                    // The script's output is added to the log box after a separator line.
                    using (StreamReader sr = new StreamReader(Application.StartupPath + Module.bp<string>(2397529626u))) {
                        logBox.Text += Environment.NewLine;
                        logBox.Text += Module.bo<string>(3606688709u);
                        logBox.Text = logBox.Text + Environment.NewLine + sr.ReadToEnd();
                        sr.Close();
                    }

                    installButton.Enabled = true;
                    return;
                } else if (quietMode || keepExisting) {
                    Directory.Delete(Application.StartupPath + Module.bq<string>(3414091648u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(2793240160u));
                } else {
                    // Yes rebuilds the folder and downloads again, No runs the same check as
                    // above, and Cancel stops.
                    DialogResult dr = MessageBox.Show(
                        string.Concat(Module.bo<string>(3275739841u), Environment.NewLine, Environment.NewLine, Module.bp<string>(3428980871u)),
                        Module.bo<string>(3012302718u),
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1
                    );

                    if (dr == DialogResult.No) {
                        using (StreamWriter sw = new StreamWriter(Application.StartupPath + Module.bn<string>(567405853u), false)) {
                            sw.WriteLine(Module.br<string>(3490701685u) + Application.StartupPath + Module.bo<string>(2793240160u));
                            sw.WriteLine(fileName + Module.bo<string>(3791786149u) + Application.StartupPath + Module.bq<string>(2047332427u));
                            sw.Close();
                        }

                        ProcessStartInfo psi = new ProcessStartInfo();
                        psi.WindowStyle = ProcessWindowStyle.Hidden;
                        psi.FileName = Application.StartupPath + Module.bn<string>(567405853u);
                        Process.Start(psi);

                        while (!File.Exists(Application.StartupPath + Module.bq<string>(1181532965u))) {
                            DateTime waitStart = DateTime.Now;

                            while (DateTime.Now.Subtract(waitStart).Seconds < 2) {
                                Application.DoEvents();
                                Thread.Sleep(1);
                            }
                        }

                        while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bn<string>(3364175741u)))) {
                            DateTime waitStart = DateTime.Now;

                            while (DateTime.Now.Subtract(waitStart).Seconds < 2) {
                                Application.DoEvents();
                                Thread.Sleep(1);
                            }
                        }

                        using (StreamReader sr = new StreamReader(Application.StartupPath + Module.bq<string>(1181532965u))) {
                            logBox.Text += Environment.NewLine;
                            logBox.Text += Module.bo<string>(3606688709u);
                            logBox.Text = logBox.Text + Environment.NewLine + sr.ReadToEnd();
                            sr.Close();
                        }

                        installButton.Enabled = true;
                        return;
                    }

                    // Cancel, or closing the dialog, leaves everything as it was.
                    if (dr != DialogResult.Yes) {
                        installButton.Enabled = true;
                        return;
                    }

                    Directory.Delete(Application.StartupPath + Module.bo<string>(2793240160u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bq<string>(3414091648u));
                }
            }

            LogStep(Module.bp<string>(1808900721u));

            // Only a reachable server leads to a download; otherwise it goes to the failure
            // handling below.
            if (IsServerReachable(Module.bn<string>(1663013230u), Module.bo<string>(1780485134u))) {
                LogStep(Module.bp<string>(1808900721u));

                // The field and the local variable point to the same client, so the completion
                // handler can find it through downloadClient.
                using (WebClient wc = downloadClient = new WebClient()) {
                    downloadClient.Credentials = new NetworkCredential(Module.br<string>(1755390318u), Module.bn<string>(2902164177u));
                    downloadClient.Headers.Add(Module.bn<string>(3062942329u), Module.br<string>(3379739400u));
                    downloadClient.Headers.Add(Module.bq<string>(2639987713u), RequestHeaderValue);
                    downloadClient.Headers.Add(Module.bo<string>(349133455u), Module.br<string>(650707276u));
                    // The handlers are attached and the timer started before the download begins,
                    // so the first progress event already has a running clock.
                    downloadClient.DownloadFileCompleted += HandleUpdateDownloadCompleted;
                    downloadClient.DownloadProgressChanged += ShowUpdateDownloadProgress;
                    downloadTimer.Start();
                    downloadClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.br<string>(4189783442u));
                }

                return;
            }

            // Quiet mode writes the failure to logText and closes without showing a dialog.
            if (quietMode) {
                installButton.Enabled = true;
                logText = logText + Module.bq<string>(2217482497u) + Environment.NewLine;
                closeButton.PerformClick();
                return;
            }

            // The options value of 0 together with the last argument adds a Help button that
            // points at that path.
            MessageBox.Show(
                Module.bq<string>(3985913145u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(3625190506u),
                Module.bn<string>(2271122967u),
                MessageBoxButtons.OK,
                MessageBoxIcon.Hand,
                MessageBoxDefaultButton.Button1,
                0,
                Module.br<string>(2014171414u)
            );
            installButton.Enabled = true;
        } catch (Exception x) {
            // Any exception clears the client, ends a quiet run, reports the message and
            // re-enables the install button.
            downloadClient = null;
            if (quietMode)
                FinishQuietRun();
            MessageBox.Show(x.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            installButton.Enabled = true;
        }
    }
    #endregion
}
