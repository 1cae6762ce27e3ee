using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.ComponentModel;

public partial class DownloadForm : Form
{
    #region Update
    /// <summary>
    /// This handles the update step. It confirms once, checks the tool folder and package, then
    /// either reuses them through a hidden script or starts a fresh download.
    /// </summary>
    private void RunUpdate2(object sender, EventArgs e)
    {
        // The flag is set before the dialog is shown, so the prompt appears at most once per form
        // instance, even when it is cancelled. While busy, the prompt is never shown.
        if (!isBusy && !updateConfirmed)
        {
            updateConfirmed = true;
            // The default button is Cancel, so pressing Enter does not start the update.
            if (ShowMessageBox(Module.bo<string>(330023483u), Module.br<string>(3630817623u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
            {
                return;
            }
        }

        try
        {
            if (HasWebClient())
            {
                ShowMessageBox(Module.bq<string>(1696411756u), Module.bn<string>(2119579768u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            LoadServerSetting(Module.br<string>(2567591510u));

            bool startDownload = false;
            // This branch leaves startDownload false and skips the folder checks, so control goes
            // on to the package check below with busy mode already cleared.
            if (isBusy && StringEquals(installDirectory2, Module.bn<string>(1609486475u)))
            {
                isBusy = false;
                SetSelectedTab(mainTabs, editTab);
                ResetUi();
            }
            else
            {
                // This disables the button for the checks below. Each early return turns it back
                // on, but the asynchronous download paths leave it disabled when this method ends.
                SetToolStripItemEnabled(startButton, false);
                if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.bo<string>(929690368u))))
                {
                    CreateDirectory(ConcatStrings(GetStartupPath(), Module.bp<string>(782166665u)));
                    startDownload = true;
                }
                else if (!Is64BitOperatingSystem())
                {
                    LoadConfigFields(Module.bo<string>(80909206u));
                    // If the package file is missing, the whole folder is deleted recursively and
                    // recreated empty. That forces a fresh download instead of reusing partial
                    // contents.
                    if (!File.Exists(Application.StartupPath + Module.br<string>(3156709604u)))
                    {
                        Directory.Delete(Application.StartupPath + Module.br<string>(3006340936u), true);
                        Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(929690368u));
                        startDownload = true;
                    }
                    else if (!SubmitData(Application.StartupPath + Module.bn<string>(37271510u), downloadUrl, Module.bo<string>(999101908u)))
                    {
                        // In busy mode no script is run and no prompt is shown. Busy state is
                        // cleared, the edit tab is selected again, and a summary is shown that
                        // includes logText only when it is not empty.
                        if (isBusy)
                        {
                            startButton.Enabled = true;
                            isBusy = false;
                            mainTabs.SelectedTab = editTab;
                            ResetUi();
                            if (logText != "")
                            {
                                MessageBox.Show(Module.bo<string>(1137924988u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(2658178801u) + Environment.NewLine + logText + Environment.NewLine + Module.br<string>(830728908u) + Environment.NewLine + Environment.NewLine + Module.br<string>(2733811933u), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                            }
                            else
                            {
                                MessageBox.Show(Module.bq<string>(109700532u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            }
                            return;
                        }

                        startButton.Enabled = true;
                        // The second argument false overwrites any earlier script. The using block
                        // flushes and closes the file before Process.Start, so the started script
                        // never sees a partial file.
                        using (StreamWriter streamWriter4 = new StreamWriter(Application.StartupPath + Module.bo<string>(4213916242u), false))
                        {
                            streamWriter4.WriteLine(Module.bn<string>(2986819921u) + Application.StartupPath + Module.br<string>(3006340936u));
                            streamWriter4.WriteLine(Module.bn<string>(2862082077u) + Application.StartupPath + Module.br<string>(3804687617u));
                            streamWriter4.Close();
                        }
                        // The window is hidden and the process handle is not kept. Completion is
                        // detected only through the output file polled below.
                        Process.Start(new ProcessStartInfo
                        {
                            WindowStyle = ProcessWindowStyle.Hidden,
                            FileName = Application.StartupPath + Module.bp<string>(2206607539u)
                        });
                        // The script runs on its own and is never awaited. Its output file is the
                        // only sign that it has finished, so this polls in two-second slices and
                        // ends only when the file appears.
                        while (!File.Exists(Application.StartupPath + Module.bq<string>(3081203056u)))
                        {
                            DateTime time = DateTime.Now;
                            TimeSpan timeSpan = DateTime.Now.Subtract(time);
                            // Seconds is only the seconds part of the span, but each slice lasts
                            // well under a minute, so it counts whole seconds. At 1.999 s it reads
                            // 1 and the loop goes on; at 2.0 s it reads 2 and the loop exits.
                            // DoEvents keeps the form painting and Sleep(1) keeps the loop from
                            // spinning a core.
                            while (timeSpan.Seconds < 2)
                            {
                                Application.DoEvents();
                                Thread.Sleep(1);
                                timeSpan = DateTime.Now.Subtract(time);
                            }
                        }
                        // The file can exist while the script is still writing to it. Waiting
                        // until IsFileLocked reports false keeps the read below from meeting an
                        // open, half-written file.
                        while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bq<string>(3081203056u))))
                        {
                            DateTime time2 = DateTime.Now;
                            TimeSpan timeSpan2 = DateTime.Now.Subtract(time2);
                            while (timeSpan2.Seconds < 2)
                            {
                                Application.DoEvents();
                                Thread.Sleep(1);
                                timeSpan2 = DateTime.Now.Subtract(time2);
                            }
                        }
                        // The script output is appended to the log under a heading line, after
                        // whatever the log already holds.
                        using (StreamReader streamReader4 = new StreamReader(Application.StartupPath + Module.bo<string>(3663904816u)))
                        {
                            logBox.Text += Module.bp<string>(2977979968u);
                            logBox.Text = logBox.Text + Environment.NewLine + streamReader4.ReadToEnd();
                            streamReader4.Close();
                        }
                        return;
                    }
                    else if (isBusy || isPaused)
                    {
                        Directory.Delete(Application.StartupPath + Module.bo<string>(929690368u), true);
                        Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(929690368u));
                        startDownload = true;
                    }
                    else
                    {
                        // Yes deletes the folder and downloads it again. No runs the script
                        // against the files already there. Cancel stops without changes.
                        DialogResult dialogResult = MessageBox.Show(Module.bn<string>(3183806291u) + Environment.NewLine + Environment.NewLine + Module.bo<string>(71867254u), Module.bp<string>(585386671u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                        if (dialogResult == DialogResult.No)
                        {
                            startButton.Enabled = true;
                            using (StreamWriter streamWriter3 = new StreamWriter(Application.StartupPath + Module.bo<string>(4213916242u), false))
                            {
                                streamWriter3.WriteLine(Module.bn<string>(2986819921u) + Application.StartupPath + Module.bo<string>(929690368u));
                                streamWriter3.WriteLine(Module.bn<string>(2862082077u) + Application.StartupPath + Module.bp<string>(3069351730u));
                                streamWriter3.Close();
                            }
                            Process.Start(new ProcessStartInfo
                            {
                                WindowStyle = ProcessWindowStyle.Hidden,
                                FileName = Application.StartupPath + Module.bq<string>(2101970214u)
                            });
                            while (!File.Exists(Application.StartupPath + Module.bq<string>(3081203056u)))
                            {
                                DateTime time3 = DateTime.Now;
                                TimeSpan timeSpan3 = DateTime.Now.Subtract(time3);
                                while (timeSpan3.Seconds < 2)
                                {
                                    Application.DoEvents();
                                    Thread.Sleep(1);
                                    timeSpan3 = DateTime.Now.Subtract(time3);
                                }
                            }
                            while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bq<string>(3081203056u))))
                            {
                                DateTime time4 = DateTime.Now;
                                TimeSpan timeSpan4 = DateTime.Now.Subtract(time4);
                                while (timeSpan4.Seconds < 2)
                                {
                                    Application.DoEvents();
                                    Thread.Sleep(1);
                                    timeSpan4 = DateTime.Now.Subtract(time4);
                                }
                            }
                            using (StreamReader streamReader3 = new StreamReader(Application.StartupPath + Module.br<string>(1138616504u)))
                            {
                                logBox.Text += Module.br<string>(625654715u);
                                logBox.Text = logBox.Text + Environment.NewLine + streamReader3.ReadToEnd();
                                streamReader3.Close();
                            }
                            return;
                        }
                        // Cancel, and closing the dialog, which YesNoCancel reports as Cancel,
                        // only re-enable the start button.
                        if (dialogResult != DialogResult.Yes)
                        {
                            startButton.Enabled = true;
                            return;
                        }
                        Directory.Delete(Application.StartupPath + Module.bn<string>(2149725298u), true);
                        Directory.CreateDirectory(Application.StartupPath + Module.br<string>(3006340936u));
                        startDownload = true;
                    }
                }
                else
                {
                    LoadConfigFields(Module.br<string>(2995089584u));
                }
            }

            // On a 32-bit system every branch above either returns or sets startDownload. This
            // block is therefore reached only on a 64-bit system with an existing folder, or after
            // the busy reset at the top.
            if (!startDownload)
            {
                // A missing package means the folder is recreated empty. Control then falls
                // through to the download below instead of returning.
                if (!FileExists(ConcatStrings(GetStartupPath(), Module.bq<string>(884753290u))))
                {
                    Directory.Delete(Application.StartupPath + Module.bp<string>(782166665u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bo<string>(929690368u));
                }
                else if (!SubmitData(ConcatStrings(GetStartupPath(), Module.bo<string>(3181291326u)), downloadUrl, Module.bp<string>(2475435277u)))
                {
                    // This mirrors the 32-bit handling above: busy mode ends with a summary
                    // dialog, and otherwise the generated script is run and its output is logged.
                    if (isBusy)
                    {
                        startButton.Enabled = true;
                        isBusy = false;
                        mainTabs.SelectedTab = editTab;
                        ResetUi();
                        if (logText == "")
                        {
                            MessageBox.Show(Module.bp<string>(2416283285u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        }
                        else
                        {
                            MessageBox.Show(Module.bp<string>(2416283285u) + Environment.NewLine + Environment.NewLine + Module.bo<string>(2561868360u) + Environment.NewLine + logText + Environment.NewLine + Module.br<string>(830728908u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(2502291622u), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        }
                        return;
                    }

                    startButton.Enabled = true;
                    using (StreamWriter streamWriter2 = new StreamWriter(Application.StartupPath + Module.bq<string>(3903708069u), false))
                    {
                        streamWriter2.WriteLine(Module.bn<string>(2986819921u) + Application.StartupPath + Module.bo<string>(929690368u));
                        streamWriter2.WriteLine(Module.bo<string>(3617630456u) + Application.StartupPath + Module.bp<string>(3069351730u));
                        streamWriter2.Close();
                    }
                    ProcessStartInfo startInfo = new ProcessStartInfo
                    {
                        WindowStyle = ProcessWindowStyle.Hidden,
                        FileName = Application.StartupPath + Module.bn<string>(767030781u)
                    };
                    Process.Start(startInfo);
                    while (!File.Exists(Application.StartupPath + Module.bp<string>(3023665849u)))
                    {
                        DateTime time5 = DateTime.Now;
                        TimeSpan timeSpan5 = DateTime.Now.Subtract(time5);
                        while (timeSpan5.Seconds < 2)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                            timeSpan5 = DateTime.Now.Subtract(time5);
                        }
                    }
                    while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bp<string>(3023665849u))))
                    {
                        DateTime time6 = DateTime.Now;
                        TimeSpan timeSpan6 = DateTime.Now.Subtract(time6);
                        while (timeSpan6.Seconds < 2)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                            timeSpan6 = DateTime.Now.Subtract(time6);
                        }
                    }
                    using (StreamReader streamReader2 = new StreamReader(Application.StartupPath + Module.br<string>(1138616504u)))
                    {
                        logBox.Text += Environment.NewLine;
                        logBox.Text += Module.bo<string>(413757869u);
                        logBox.Text = logBox.Text + Environment.NewLine + streamReader2.ReadToEnd();
                        streamReader2.Close();
                    }
                    return;
                }
                else if (isBusy || isPaused)
                {
                    Directory.Delete(Application.StartupPath + Module.bp<string>(782166665u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.br<string>(3006340936u));
                }
                else
                {
                    // This is the same three-way choice as the 32-bit prompt. Yes falls through to
                    // a fresh download after the folder is recreated.
                    DialogResult dialogResult_ = ShowMessageBox(ConcatFourStrings(Module.bn<string>(3183806291u), GetNewLine(), GetNewLine(), Module.br<string>(850235746u)), Module.bo<string>(3012302718u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult_ == DialogResult.No)
                    {
                        SetToolStripItemEnabled(startButton, true);
                        // The try/finally gives the same effect as a using block, so the writer is
                        // disposed even if a write throws.
                        StreamWriter streamWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bp<string>(3246807706u)), false);
                        try
                        {
                            WriteLineText(streamWriter, ConcatThreeStrings(Module.bo<string>(876767619u), GetStartupPath(), Module.bq<string>(873409952u)));
                            WriteLineText(streamWriter, ConcatThreeStrings(Module.br<string>(1082359744u), GetStartupPath(), Module.bn<string>(240236613u)));
                            CloseWriter(streamWriter);
                        }
                        finally
                        {
                            if (streamWriter != null)
                            {
                                DisposeObject(streamWriter);
                            }
                        }
                        ProcessStartInfo processStartInfo_ = CreateProcessStartInfo();
                        SetWindowStyle(processStartInfo_, ProcessWindowStyle.Hidden);
                        SetProcessFileName(processStartInfo_, ConcatStrings(GetStartupPath(), Module.br<string>(1433701513u)));
                        StartProcess(processStartInfo_);
                        // This polls the same way as the waits above: two-second slices with the
                        // form kept responsive, ending only when the file exists.
                        while (!File.Exists(Application.StartupPath + Module.bo<string>(3663904816u)))
                        {
                            DateTime time7 = DateTime.Now;
                            TimeSpan timeSpan7 = DateTime.Now.Subtract(time7);
                            while (timeSpan7.Seconds < 2)
                            {
                                ProcessPendingEvents();
                                PauseThread(1);
                                timeSpan7 = DateTime.Now.Subtract(time7);
                            }
                        }
                        // The file is read only after IsFileLocked no longer reports it as locked.
                        while (IsFileLocked(new FileInfo(Application.StartupPath + Module.bo<string>(3663904816u))))
                        {
                            DateTime time8 = DateTime.Now;
                            TimeSpan timeSpan8 = DateTime.Now.Subtract(time8);
                            while (timeSpan8.Seconds < 2)
                            {
                                Application.DoEvents();
                                Thread.Sleep(1);
                                timeSpan8 = DateTime.Now.Subtract(time8);
                            }
                        }
                        using (StreamReader streamReader = new StreamReader(Application.StartupPath + Module.bp<string>(3023665849u)))
                        {
                            logBox.Text += Environment.NewLine;
                            logBox.Text += Module.br<string>(625654715u);
                            logBox.Text = logBox.Text + Environment.NewLine + streamReader.ReadToEnd();
                            streamReader.Close();
                        }
                        return;
                    }
                    if (dialogResult_ != DialogResult.Yes)
                    {
                        startButton.Enabled = true;
                        return;
                    }
                    Directory.Delete(Application.StartupPath + Module.bp<string>(782166665u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.br<string>(3006340936u));
                }
            }

            if (!Environment.Is64BitOperatingSystem)
            {
                LoadConfigFields(Module.br<string>(2232048194u));
                if (!DownloadWithHeaders(downloadUrl, Module.bo<string>(999101908u)))
                {
                    // Outside busy mode, a failed check shows an error and re-enables the start
                    // button. In busy mode a line is added to logText instead and the busy session
                    // is closed with a summary.
                    if (!isBusy)
                    {
                        MessageBox.Show(Module.br<string>(2733811933u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(3625190506u), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bq<string>(3482151676u));
                        startButton.Enabled = true;
                        return;
                    }
                    startButton.Enabled = true;
                    logText = logText + Module.bn<string>(1479387560u) + Environment.NewLine;
                    isBusy = false;
                    mainTabs.SelectedTab = editTab;
                    ResetUi();
                    if (logText == "")
                    {
                        MessageBox.Show(Module.bo<string>(1137924988u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        MessageBox.Show(Module.bo<string>(1137924988u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(1575551018u) + Environment.NewLine + logText + Environment.NewLine + Module.bo<string>(3846988652u) + Environment.NewLine + Environment.NewLine + Module.bn<string>(115948521u), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                    return;
                }

                if (!Environment.Is64BitOperatingSystem)
                {
                    LoadConfigFields(Module.br<string>(2232048194u));
                    // The field keeps the client reference after this method returns; the catch
                    // block below is the place that sets it back to null.
                    webClient = new WebClient();
                    using (WebClient webClient2 = webClient)
                    {
                        webClient.Headers.Add(Module.bp<string>(1298101590u), Module.br<string>(3379739400u));
                        webClient.Headers.Add(Module.bq<string>(2639987713u), userAgent);
                        webClient.Headers.Add(Module.bq<string>(1785531589u), Module.bq<string>(3482151676u));
                        // Both handlers are attached before DownloadFileAsync starts, so no
                        // progress or completion event can be raised before they are in place.
                        webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadFinished2);
                        webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ShowDownloadProgress);
                        // The stopwatch starts just before the transfer, so its elapsed time
                        // covers only the download.
                        stopwatch.Start();
                        // DownloadFileAsync returns at once and this method ends while the
                        // transfer goes on. Completion is handled in OnDownloadFinished2.
                        webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.bn<string>(124733722u));
                    }
                }
                else
                {
                    LoadConfigFields(Module.bq<string>(2582322200u));
                    webClient = new WebClient();
                    using (WebClient webClient_0 = webClient)
                    {
                        webClient.Headers.Add(Module.bq<string>(931075465u), Module.bn<string>(238131762u));
                        webClient.Headers.Add(Module.bo<string>(3220157379u), userAgent);
                        webClient.Headers.Add(Module.bn<string>(353634653u), Module.br<string>(909488372u));
                        webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnDownloadFinished2);
                        webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ShowDownloadProgress);
                        stopwatch.Start();
                        webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.bp<string>(2115235777u));
                    }
                }
            }
            else
            {
                // The config is reloaded before each call. The loop ends only when
                // DownloadWithHeaders returns false, and the error dialog below is then always
                // shown.
                do
                {
                    LoadConfigFields(Module.br<string>(2995089584u));
                }
                while (DownloadWithHeaders(downloadUrl, Module.br<string>(909488372u)));
                MessageBox.Show(Module.br<string>(2733811933u) + Environment.NewLine + Environment.NewLine + Module.bp<string>(3625190506u), Module.bn<string>(2271122967u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bq<string>(3482151676u));
                startButton.Enabled = true;
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                ResetUi();
            }
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            startButton.Enabled = true;
        }
    }
    #endregion
}
