/*
 * Runs one download-and-install flow on the form. A start handler decides whether the copy under
 * the startup path needs replacing, fetches a page, pulls a file link out with a regex and starts
 * an asynchronous download. A progress handler updates the labels and records the expected total
 * size, and a completion handler either starts a background extraction, retries or gives up. The
 * handlers share webClient, stopwatch, totalBytes and retryCount19; when isBusy is set, failures
 * are appended to logText and other buttons are clicked instead of showing dialogs.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Management;
using System.Security.Principal;
using System.Text.RegularExpressions;
using System.Security.AccessControl;
using System.Media;

using System.Security.Cryptography;
using Microsoft.VisualBasic.ApplicationServices;
using System.ComponentModel;
using Microsoft.Win32;
using System.Collections.Concurrent;
using LibreHardwareMonitor.Hardware;
using System.Security.Permissions;

public partial class DownloadForm : Form
{
    /// <summary>
    /// Takes an AsyncCompletedEventArgs and sorts the outcome into cancelled, complete, retryable
    /// or failed, resetting shared transfer state first so every branch starts from a stopped
    /// stopwatch.
    /// </summary>
    private void OnDownloadCompleted14(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            // Reset stops and zeroes the stopwatch, so the next transfer's speed is measured from
            // zero; webClient is dropped because this transfer is over.
            stopwatch.Reset();
            webClient = null;

            // A cancelled transfer leaves a partial file, so both branches delete it and blank the
            // progress widgets; only the branch with internet available re-enables the start
            // button.
            if (e.Cancelled)
            {
                if (IsInternetAvailable())
                {
                    MessageBox.Show(Module.bn<string>(3442852752u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(GetStartupPath() + Module.bq<string>(775748491u)))
                    {
                        DeleteFile(GetStartupPath() + Module.bo<string>(4028704993u));
                    }

                    progressBar2.Value = 0;
                    bytesLabel2.Text = Module.bn<string>(3327349861u);
                    speedLabel2.Text = Module.bp<string>(3926238014u);
                    percentLabel2.Text = Module.br<string>(4018017296u);
                    messageLabel.Text = "";
                    if (isBusy)
                    {
                        ResetUi();
                    }
                    startButton17.Enabled = true;
                }
                else
                {
                    MessageBox.Show(Module.bq<string>(1843875150u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(GetStartupPath() + Module.bp<string>(3560256484u)))
                    {
                        DeleteFile(GetStartupPath() + Module.bp<string>(3560256484u));
                    }

                    progressBar2.Value = 0;
                    bytesLabel2.Text = Module.bn<string>(3327349861u);
                    speedLabel2.Text = Module.bp<string>(3926238014u);
                    percentLabel2.Text = Module.bn<string>(2462748266u);
                    messageLabel.Text = "";
                    if (isBusy)
                    {
                        ResetUi();
                    }
                }
                return;
            }

            // Completion is judged by comparing the file's length with totalBytes, which the
            // progress handler last copied from TotalBytesToReceive; for example 5,242,880 on disk
            // against 5,242,880 reported starts extraction. FileInfo.Length throws
            // FileNotFoundException for a missing file, which lands in the catch below.
            if (new FileInfo(GetStartupPath() + Module.bp<string>(3560256484u)).Length == totalBytes)
            {
                if (!isBusy)
                {
                    statusLabel4.Text = Module.br<string>(823132639u);
                }

                // Extraction runs on a BackgroundWorker so the form stays responsive; because the
                // worker is created on the UI thread, OnVerifyCompleted2 is raised back on that
                // thread.
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += HandlerCache.Instance.ExtractArchiveDirectory;
                worker.RunWorkerCompleted += OnVerifyCompleted2;
                worker.RunWorkerAsync();
            }
            else if (retryCount19 >= 2)
            {
                // Reached on a size mismatch once two retries are used: the counter goes 0 to 1 to
                // 2 through the retry branch, so the third mismatch ends here, and it is reset to
                // 0 below for the next manual start.
                if (DirectoryExists(GetStartupPath() + Module.bp<string>(3569424011u)))
                {
                    DeleteDirectory(GetStartupPath() + Module.bo<string>(2905165002u), true);
                }

                if (!isBusy)
                {
                    MessageBox.Show(Module.bo<string>(1880214543u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    startButton17.Enabled = true;
                    messageLabel.Text = "";
                    logText = logText + Module.bo<string>(1467392552u) + Environment.NewLine;
                    // Clicking the cancel button runs that button's own handling instead of a
                    // dialog.
                    cancelButton11.PerformClick();
                }

                retryCount19 = 0;
                progressBar2.Value = 0;
                bytesLabel2.Text = Module.br<string>(2422875169u);
                speedLabel2.Text = Module.bq<string>(2276774881u);
                percentLabel2.Text = Module.bq<string>(1855218488u);
                messageLabel.Text = "";
                startButton17.Enabled = true;
            }
            else
            {
                // The retry branch counts the attempt before clearing the folder so the limit
                // check above sees it on the next mismatch.
                retryCount19 = retryCount19 + 1;
                if (DirectoryExists(GetStartupPath() + Module.bo<string>(2905165002u)))
                {
                    DeleteDirectory(GetStartupPath() + Module.bn<string>(4064407144u), true);
                }

                messageLabel.Text = Module.bo<string>(468846563u);
                // PerformClick only raises Click on an enabled button, so the button is enabled
                // for the click and disabled again afterwards; OnStartClick runs synchronously
                // inside the click, so the new attempt has already been set up by then.
                startButton17.Enabled = true;
                startButton17.PerformClick();
                startButton17.Enabled = false;
            }
        }
        catch (System.Exception ex)
        {
            // Any failure also drops webClient so a later start is not treated as a transfer still
            // in progress.
            webClient = null;
            if (isBusy)
            {
                startButton17.Enabled = true;
                logText = logText + Module.br<string>(1799397104u) + Environment.NewLine;
                cancelButton11.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                retryCount19 = 0;
                progressBar2.Value = 0;
                bytesLabel2.Text = Module.br<string>(2422875169u);
                speedLabel2.Text = Module.bo<string>(2517493795u);
                percentLabel2.Text = Module.br<string>(4018017296u);
                messageLabel.Text = "";
                startButton17.Enabled = true;
            }
        }
    }

    /// <summary>
    /// Either launches the existing copy, replaces it after a version check, or reports that
    /// downloading cannot proceed; every early exit re-enables cancelButton11 where it was
    /// disabled.
    /// </summary>
    private void OnStartClick(object sender, EventArgs e)
    {
        bool isNewer = false;
        WebClient client = null;

        // The confirmation is skipped when messageLabel already holds a particular text or isBusy
        // is set.
        if (messageLabel.Text != Module.bn<string>(4207249097u) && !isBusy)
        {
            System.Windows.Forms.DialogResult confirm = MessageBox.Show(Module.bn<string>(661380505u), Module.bp<string>(3441952500u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            if (confirm == System.Windows.Forms.DialogResult.Cancel)
            {
                cancelButton11.Enabled = true;
                return;
            }
        }

        try
        {
            // HasWebClient guards against starting a second transfer while one is recorded.
            if (HasWebClient())
            {
                MessageBox.Show(Module.bn<string>(2725134902u), Module.bq<string>(4293810142u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            PrepareDownload();
            // In busy mode a cleanup request from PrepareDownload is met by ResetUi and the click
            // ends, clearing the flag so the next click proceeds; if ResetUi throws, the error is
            // shown and the flow continues.
            if (isBusy && needsCleanup)
            {
                try
                {
                    ResetUi();
                    needsCleanup = false;
                    return;
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }

            LoadServerSetting(Module.bp<string>(938396572u));
            if (isBusy && installDirectory2 == Module.bq<string>(1759139139u))
            {
                ToggleButton32.PerformClick();
                return;
            }

            cancelButton11.Enabled = false;
            LoadConfigFields(Module.br<string>(758673695u));

            // Three cases for the local folder: missing, so it is created; present without
            // fileName, so it is wiped and recreated; present with the file, so it is compared
            // with the remote version.
            if (!DirectoryExists(GetStartupPath() + Module.bp<string>(2072365034u)))
            {
                CreateDirectory(GetStartupPath() + Module.br<string>(884489113u));
            }
            else if (!FileExists(GetStartupPath() + Module.bn<string>(1063970536u) + fileName))
            {
                DeleteDirectory(GetStartupPath() + Module.bq<string>(1936700757u), true);
                CreateDirectory(GetStartupPath() + Module.bp<string>(2072365034u));
            }
            else
            {
                isNewer = false;
                // Without internet isNewer stays false, so the existing file is launched, or
                // ToggleButton32 is clicked in busy mode.
                if (IsInternetAvailable())
                {
                    webClient = client = CreateWebClient();
                    using (client)
                    {
                        string html = string.Empty;
                        // The page is fetched synchronously and a regex picks the version text for
                        // IsRemoteFileNewer; a failed match leaves isNewer false.
                        html = webClient.DownloadString(downloadUrl);
                        Match versionMatch = new Regex(Module.bq<string>(1754981333u)).Match(html);
                        if (versionMatch.Success)
                        {
                            string remoteVersion = versionMatch.ToString();
                            isNewer = IsRemoteFileNewer(GetStartupPath() + Module.bq<string>(3053680526u) + fileName, remoteVersion);
                        }
                    }

                    // The using block has disposed the client, and webClient points to the same
                    // object, so it is cleared too.
                    webClient = null;
                }

                if (!isNewer)
                {
                    cancelButton11.Enabled = true;
                    if (isBusy)
                    {
                        ToggleButton32.PerformClick();
                        return;
                    }

                    LaunchFile(GetStartupPath() + Module.br<string>(884489113u), fileName);
                    return;
                }

                // In busy or paused mode the folder is replaced without asking; otherwise No
                // launches the existing copy, Cancel or closing the dialog abandons the click, and
                // Yes replaces the folder.
                if (isBusy || isPaused)
                {
                    DeleteDirectory(GetStartupPath() + Module.bq<string>(1936700757u), true);
                    CreateDirectory(GetStartupPath() + Module.bn<string>(3199805549u));
                }
                else
                {
                    System.Windows.Forms.DialogResult answer = MessageBox.Show(Module.bn<string>(3183806291u) + Environment.NewLine + Environment.NewLine + Module.br<string>(850235746u), Module.bn<string>(2406666908u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == System.Windows.Forms.DialogResult.No)
                    {
                        cancelButton11.Enabled = true;
                        LaunchFile(GetStartupPath() + Module.br<string>(884489113u), fileName);
                        return;
                    }

                    if (answer != System.Windows.Forms.DialogResult.Yes)
                    {
                        cancelButton11.Enabled = true;
                        return;
                    }

                    DeleteDirectory(GetStartupPath() + Module.bq<string>(1936700757u), true);
                    CreateDirectory(GetStartupPath() + Module.bp<string>(2072365034u));
                }
            }

            // After DownloadFile succeeds the page is fetched again and another regex extracts the
            // file URL; if it does not match, no download starts and the method returns. Handlers
            // are attached and the stopwatch started before DownloadFileAsync so the first
            // progress event has an elapsed time to divide by.
            if (DownloadFile(downloadUrl))
            {
                string page = string.Empty;
                webClient = client = CreateWebClient();
                using (client)
                {
                    page = webClient.DownloadString(downloadUrl);
                    Match linkMatch = new Regex(Module.br<string>(395527961u)).Match(page);
                    if (linkMatch.Success)
                    {
                        string fileUrl = linkMatch.ToString();
                        webClient.DownloadFileCompleted += OnDownloadCompleted15;
                        webClient.DownloadProgressChanged += OnDownloadProgressChanged12;
                        stopwatch.Start();
                        webClient.DownloadFileAsync(new Uri(fileUrl), GetStartupPath() + Module.br<string>(3484550047u));
                    }
                }
                return;
            }

            // Reached when DownloadFile returns false.
            if (isBusy)
            {
                cancelButton11.Enabled = true;
                logText = logText + Module.bp<string>(1369730729u) + Environment.NewLine;
                ToggleButton32.PerformClick();
                return;
            }

            // This overload takes a help file path as its last argument; option 0 means no extra
            // MessageBoxOptions.
            MessageBox.Show(Module.bo<string>(2618590699u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(3502274285u), Module.bp<string>(2809121160u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, (MessageBoxOptions)0, Module.bn<string>(3283225969u));
            cancelButton11.Enabled = true;
        }
        catch (System.Exception ex)
        {
            // Clearing webClient here keeps HasWebClient from blocking the next attempt after a
            // failure partway through.
            webClient = null;
            if (!isBusy)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                cancelButton11.Enabled = true;
            }
            else
            {
                cancelButton11.Enabled = true;
                logText = logText + Module.br<string>(2035675496u) + Environment.NewLine;
                ToggleButton32.PerformClick();
            }
        }
    }

    /// <summary>
    /// Speed is bytes / 1024 / elapsed seconds: 2,097,152 bytes after 4 s gives 512 KB/s. With zero
    /// elapsed time the double division yields Infinity, or NaN for zero bytes, rather than
    /// throwing.
    /// </summary>
    private void OnDownloadProgressChanged12(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.bq<string>(100932888u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.bq<string>(3859283540u)));
        // Sizes are shown in megabytes: 2,097,152 / 1024 / 1024 = 2.
        bytesLabel2.Text = string.Format(Module.br<string>(1329443479u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(3564130736u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bp<string>(2671074553u)));
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2386625858u);
        progressBar2.Value = e.ProgressPercentage;
        // Stored for the completion check; WebClient reports -1 here when the server sends no
        // length, and then no file length can equal it.
        totalBytes = e.TotalBytesToReceive;
    }
}
