using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    void RunUpdate(Object sender, System.EventArgs e)
    {
        if (!warningShown)
        {
            warningShown = true;
            if (ShowMessageWithDefault(Module.ResolveStatus<string>(166605429u), Module.ResolveFormat<string>(3786343274u), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
            {
                return;
            }
        }

        try
        {
            if (IsDownloading())
            {
                ShowMessageWithDefault(Module.ResolveText<string>(1665979251u), Module.ResolveText<string>(57594705u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }

            OpenButton.Enabled = false;
            if (!DirectoryExists(ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(2549676504u))))
            {
                CreateDirectoryAt(ConcatStrings(GetStartupPath(), Module.ResolvePath<string>(2814909725u)));
            }
            else if (Is64BitSystem())
            {
                ReadPrimaryConfig(Module.ResolveCaption<string>(3000591984u));
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.ResolveStatus<string>(1205240397u), fileName)))
                {
                    DialogResult answer = ShowMessageWithDefault(Module.ResolvePath<string>(3537048058u), Module.ResolveFormat<string>(3076886233u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        OpenButton.Enabled = true;
                        Process[] processes = GetProcessesNamed(Module.ResolveCaption<string>(1808605467u));
                        for (int i = 0; i < processes.Length; i++)
                        {
                            KillProcess(processes[i]);
                        }

                        System.IO.StreamWriter file = OpenTextWriter(ConcatStrings(GetStartupPath(), Module.ResolveStatus<string>(3465232309u)), false);
                        WriteTextLine(file, ConcatThreeStrings(Module.ResolveFormat<string>(2236286863u), GetStartupPath(), Module.ResolvePath<string>(2814909725u)));
                        WriteTextLine(file, ConcatFourStrings(fileName, Module.ResolveText<string>(1952205970u), GetStartupPath(), Module.ResolveFormat<string>(2457264705u)));
                        CloseTextWriter(file);
                        System.Diagnostics.ProcessStartInfo startInfo = CreateProcessStartInfo();
                        SetWindowStyle(startInfo, System.Diagnostics.ProcessWindowStyle.Hidden);
                        SetProcessFileName(startInfo, ConcatStrings(GetStartupPath(), Module.ResolveCaption<string>(1642210426u)));
                        StartProcess(startInfo);

                        while (!File.Exists(Application.StartupPath + Module.ResolveStatus<string>(3522714770u)))
                        {
                            DateTime waitStart = DateTime.Now;
                            while (DateTime.Now.Subtract(waitStart).Seconds < 2)
                            {
                                ProcessPendingEvents();
                                SleepMilliseconds(1);
                            }
                        }

                        while (IsFileLocked(new FileInfo(Application.StartupPath + Module.ResolveCaption<string>(1413935127u))))
                        {
                            DateTime waitStart = DateTime.Now;
                            while (DateTime.Now.Subtract(waitStart).Seconds < 2)
                            {
                                Application.DoEvents();
                                Thread.Sleep(1);
                            }
                        }

                        using (System.IO.StreamReader ENDBIT = new System.IO.StreamReader(Application.StartupPath + Module.ResolveText<string>(498140710u)))
                        {
                            logBox.Text += System.Environment.NewLine;
                            logBox.Text += Module.ResolveText<string>(960080169u);
                            logBox.Text = logBox.Text + System.Environment.NewLine + ENDBIT.ReadToEnd();
                            ENDBIT.Close();
                        }

                        return;
                    }

                    if (answer != DialogResult.Yes)
                    {
                        OpenButton.Enabled = true;
                        return;
                    }

                    Directory.Delete(Application.StartupPath + Module.ResolveFormat<string>(3637007374u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.ResolveCaption<string>(2549676504u));
                }
            }
            else
            {
                ReadPrimaryConfig(Module.ResolveStatus<string>(682984932u));
                if (File.Exists(Application.StartupPath + Module.ResolveCaption<string>(1191294946u) + fileName))
                {
                    DialogResult answer = MessageBox.Show(Module.ResolvePath<string>(3537048058u), Module.ResolveText<string>(1939985182u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        OpenButton.Enabled = true;
                        Process[] processes = Process.GetProcessesByName(Module.ResolvePath<string>(1206607616u));
                        for (int i = 0; i < processes.Length; i++)
                        {
                            processes[i].Kill();
                        }

                        System.IO.StreamWriter file = new System.IO.StreamWriter(Application.StartupPath + Module.ResolveCaption<string>(317639576u), false);
                        file.WriteLine(Module.ResolveFormat<string>(2236286863u) + Application.StartupPath + Module.ResolveCaption<string>(2549676504u));
                        file.WriteLine(fileName + Module.ResolveCaption<string>(72458923u) + Application.StartupPath + Module.ResolveCaption<string>(1413935127u));
                        file.Close();

                        System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                        startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                        startInfo.FileName = Application.StartupPath + Module.ResolvePath<string>(468183517u);
                        System.Diagnostics.Process.Start(startInfo);

                        while (!File.Exists(Application.StartupPath + Module.ResolveText<string>(498140710u)))
                        {
                            DateTime waitStart = DateTime.Now;
                            while (DateTime.Now.Subtract(waitStart).Seconds < 2)
                            {
                                Application.DoEvents();
                                Thread.Sleep(1);
                            }
                        }

                        while (IsFileLocked(new FileInfo(Application.StartupPath + Module.ResolveCaption<string>(1413935127u))))
                        {
                            DateTime waitStart = DateTime.Now;
                            while (DateTime.Now.Subtract(waitStart).Seconds < 2)
                            {
                                Application.DoEvents();
                                Thread.Sleep(1);
                            }
                        }

                        using (System.IO.StreamReader ENDBIT = new System.IO.StreamReader(Application.StartupPath + Module.ResolveFormat<string>(2457264705u)))
                        {
                            logBox.Text += Module.ResolvePath<string>(2206084385u);
                            logBox.Text = logBox.Text + System.Environment.NewLine + ENDBIT.ReadToEnd();
                            ENDBIT.Close();
                        }

                        return;
                    }

                    if (answer != DialogResult.Yes)
                    {
                        OpenButton.Enabled = true;
                        return;
                    }

                    Directory.Delete(Application.StartupPath + Module.ResolveText<string>(1250893221u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.ResolvePath<string>(2814909725u));
                }
            }

            if (System.Environment.Is64BitOperatingSystem)
            {
                ReadPrimaryConfig(Module.ResolvePath<string>(3058439861u));
                if (!TrySendRequest(sourceUrl, Module.ResolveStatus<string>(3622939744u)))
                {
                    MessageBox.Show(Module.ResolveFormat<string>(2437177468u) + System.Environment.NewLine + System.Environment.NewLine + Module.ResolveStatus<string>(951225296u), Module.ResolvePath<string>(3473416875u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveCaption<string>(89364277u));
                    OpenButton.Enabled = true;
                    return;
                }
            }
            else
            {
                ReadPrimaryConfig(Module.ResolveFormat<string>(3080617807u));
                if (!TrySendRequest(sourceUrl, Module.ResolveStatus<string>(3622939744u)))
                {
                    MessageBox.Show(Module.ResolvePath<string>(1525175787u) + System.Environment.NewLine + System.Environment.NewLine + Module.ResolveFormat<string>(318701451u), Module.ResolveStatus<string>(2348980293u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, 0, Module.ResolveFormat<string>(2681918363u));
                    OpenButton.Enabled = true;
                    return;
                }
            }

            WebClient Download_Client;
            if (System.Environment.Is64BitOperatingSystem)
            {
                ReadPrimaryConfig(Module.ResolveFormat<string>(2299574582u));
                webClient = (Download_Client = new System.Net.WebClient());
                using (Download_Client)
                {
                    webClient.Headers.Add(Module.ResolvePath<string>(2078615891u), Module.ResolveText<string>(163529426u));
                    webClient.Headers.Add(Module.ResolveFormat<string>(2487785340u), Module.ResolveFormat<string>(2089085896u));
                    webClient.Headers.Add(Module.ResolveText<string>(1994480141u), Module.ResolvePath<string>(559507318u));
                    webClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(OnDownloadCompleted19);
                    webClient.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(OnDownloadProgressChanged16);
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.ResolveFormat<string>(3977691556u) + fileName2);
                }
            }
            else
            {
                ReadPrimaryConfig(Module.ResolveText<string>(3184723460u));
                webClient = (Download_Client = new System.Net.WebClient());
                using (Download_Client)
                {
                    webClient.Headers.Add(Module.ResolveCaption<string>(2656955826u), Module.ResolveCaption<string>(1752307307u));
                    webClient.Headers.Add(Module.ResolveFormat<string>(2487785340u), Module.ResolveStatus<string>(1894033921u));
                    webClient.Headers.Add(Module.ResolveStatus<string>(2008998843u), Module.ResolveCaption<string>(89364277u));
                    webClient.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(OnDownloadCompleted19);
                    webClient.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(OnDownloadProgressChanged16);
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(sourceUrl), Application.StartupPath + Module.ResolveCaption<string>(1191294946u) + fileName2);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            MessageBox.Show(ex.Message);
            OpenButton.Enabled = true;
        }
    }

    void OnDownloadProgressChanged16(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel2.Text = string.Format(Module.ResolveStatus<string>(2123963765u), (GetBytesReceived(e) / 1024d / GetElapsedTime(stopwatch).TotalSeconds).ToString(Module.ResolveFormat<string>(3567853148u)));
        progressBar2.Value = e.ProgressPercentage;
        percentLabel2.Text = e.ProgressPercentage.ToString() + Module.ResolveFormat<string>(800720093u);
        sizeLabel2.Text = string.Format(Module.ResolveStatus<string>(486452292u), (e.BytesReceived / 1024d / 1024d).ToString(Module.ResolveText<string>(485919922u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.ResolveCaption<string>(4074506123u)));
    }

    void OnDownloadCompleted19(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
    {
        try
        {
            ResetStopwatch(stopwatch);
            webClient = null;
            if (!IsCancelled(e))
            {
                if (e.Error != null)
                {
                    throw e.Error;
                }
                System.ComponentModel.BackgroundWorker Do_install = CreateBackgroundWorker();
                AddDoWorkHandler(Do_install, new System.ComponentModel.DoWorkEventHandler(ExtractBackupWork2));
                AddWorkerCompletedHandler(Do_install, new System.ComponentModel.RunWorkerCompletedEventHandler(OnRunCompleted2));
                RunWorkerAsyncNow(Do_install);
            }
            else if (!HasInternetConnection())
            {
                ShowMessage(Module.ResolveText<string>(3463315724u));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveStatus<string>(2803926665u));
                SetControlText(speedLabel2, Module.ResolveText<string>(2778810096u));
                SetControlText(percentLabel2, Module.ResolveText<string>(3343629079u));
                SetControlText(statusLabel, "");
                OpenButton.Enabled = true;
            }
            else
            {
                ShowMessage(Module.ResolvePath<string>(944043065u));
                SetProgressValue(progressBar2, 0);
                SetControlText(sizeLabel2, Module.ResolveFormat<string>(701045232u));
                SetControlText(speedLabel2, Module.ResolveCaption<string>(3167040045u));
                SetControlText(percentLabel2, Module.ResolveFormat<string>(1523748056u));
                SetControlText(statusLabel, "");
                OpenButton.Enabled = true;
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            ShowMessage(GetExceptionMessage(ex));
            OpenButton.Enabled = true;
        }
    }
}
