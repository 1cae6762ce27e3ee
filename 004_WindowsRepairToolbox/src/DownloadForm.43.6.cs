using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void RunUpdate3(object sender, System.EventArgs e)
    {
        DialogResult dr;
        DateTime waitStart;
        TimeSpan elapsed;

        if (!(isBusy2))
        {
            if (!isClosing)
            {
                isClosing = true;
                if (ShowMessageWithOptions(Module.bv<string>(1910492833u), Module.bx<string>(3805807695u), System.Windows.Forms.MessageBoxButtons.OKCancel,
                    System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
                {
                    return;
                }
            }
        }

        try
        {
            if (IsDownloading())
            {
                ShowMessageWithOptions(Module.bu<string>(501692383u), Module.bv<string>(694737714u),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return;
            }

            SetItemEnabled(RunButton, false);

            if (!(DirectoryExists(CombinePaths(GetStartupPath(), Module.bw<string>(4209897631u)))))
            {
                EnsureDirectory(CombinePaths(GetStartupPath(), Module.bx<string>(658478954u)));
            }
            else if (Is64BitSystem())
            {
                LoadConfig(Module.bv<string>(2021359916u));

                if (!FileExists(JoinThreeStrings(GetStartupPath(), Module.bu<string>(1255337285u), targetFolder)))
                {
                    System.IO.Directory.Delete(System.Windows.Forms.Application.StartupPath + Module.bx<string>(658478954u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bu<string>(1600178055u));
                }
                else if (CheckRemoteFileWithHeader(JoinThreeStrings(GetStartupPath(), Module.bx<string>(3700428904u), targetFolder), sourceUrl2, Module.bw<string>(2391002981u)))
                {
                    if (isBusy2)
                    {
                        System.IO.Directory.Delete(System.Windows.Forms.Application.StartupPath + Module.bv<string>(4013748324u), true);
                        Directory.CreateDirectory(Application.StartupPath + Module.bw<string>(4209897631u));
                    }
                    else
                    {
                        dr = ShowMessageWithOptions(JoinFourStrings(Module.bx<string>(2471496623u), GetNewLine(), GetNewLine(), Module.bw<string>(2461043327u)), Module.bx<string>(2441298818u),
                            System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);

                        if (dr == DialogResult.No)
                        {
                            SetItemEnabled(RunButton, true);

                            StreamWriter batchWriter = CreateStreamWriter(CombinePaths(GetStartupPath(), Module.bz<string>(3432311601u)), false);
                            try
                            {
                                WriteTextLine(batchWriter, JoinThreeStrings(Module.bw<string>(3209092114u), GetStartupPath(), Module.bu<string>(1600178055u)));
                                WriteTextLine(batchWriter, JoinFourStrings(targetFolder, Module.bz<string>(1793428815u), GetStartupPath(), Module.bz<string>(3378718406u)));
                                CloseWriter(batchWriter);
                            }
                            finally
                            {
                                if (batchWriter != null)
                                {
                                    DisposeResource(batchWriter);
                                }
                            }

                            ProcessStartInfo startInfo = CreateProcessStartInfo();
                            SetWindowStyle(startInfo, System.Diagnostics.ProcessWindowStyle.Hidden);
                            SetProcessFileName(startInfo, CombinePaths(GetStartupPath(), Module.bx<string>(4286673837u)));
                            StartProcess(startInfo);

                            while (!System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + Module.bu<string>(1111989049u)))
                            {
                                waitStart = System.DateTime.Now;
                                elapsed = System.DateTime.Now.Subtract(waitStart);
                                while (elapsed.Seconds < 2)
                                {
                                    ProcessPendingEvents();
                                    SleepThread(1);
                                    elapsed = System.DateTime.Now.Subtract(waitStart);
                                }
                            }

                            while (IsFileLocked(new FileInfo(System.Windows.Forms.Application.StartupPath + Module.bv<string>(2453834254u))))
                            {
                                waitStart = System.DateTime.Now;
                                elapsed = System.DateTime.Now.Subtract(waitStart);
                                while (elapsed.Seconds < 2)
                                {
                                    System.Windows.Forms.Application.DoEvents();
                                    System.Threading.Thread.Sleep(1);
                                    elapsed = System.DateTime.Now.Subtract(waitStart);
                                }
                            }

                            var outputReader = new StreamReader(System.Windows.Forms.Application.StartupPath + Module.bv<string>(2453834254u));
                            try
                            {
                                outputBox.Text += Environment.NewLine;
                                outputBox.Text += Module.bx<string>(3267593699u);
                                outputBox.Text = outputBox.Text + Environment.NewLine + outputReader.ReadToEnd();
                                outputReader.Close();
                            }
                            finally
                            {
                                if (outputReader != null)
                                {
                                    outputReader.Dispose();
                                }
                            }

                            return;
                        }

                        if (dr != DialogResult.Yes)
                        {
                            RunButton.Enabled = true;
                            return;
                        }

                        Directory.Delete(Application.StartupPath + Module.bz<string>(2082832068u), true);
                        Directory.CreateDirectory(Application.StartupPath + Module.bz<string>(2082832068u));
                    }
                }
                else if (isBusy2)
                {
                    RunButton.Enabled = true;
                    isBusy2 = false;
                    mainTabs.SelectedTab = OutputTab;
                    ResetDisplay();

                    if (logText != "")
                    {
                        System.Windows.Forms.MessageBox.Show(Module.bz<string>(4192265989u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(4069800312u) + Environment.NewLine + logText + Environment.NewLine +
                            Module.bu<string>(4090489964u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(228449863u), "", System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(Module.bz<string>(4288733740u), "", System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    }

                    return;
                }
                else
                {
                    RunButton.Enabled = true;
                    var batchWriter = new StreamWriter(System.Windows.Forms.Application.StartupPath + Module.bu<string>(1837507648u), false);
                    try
                    {
                        batchWriter.WriteLine(Module.bu<string>(283033114u) + System.Windows.Forms.Application.StartupPath + Module.bv<string>(4013748324u));
                        batchWriter.WriteLine(targetFolder + Module.bz<string>(1793428815u) + System.Windows.Forms.Application.StartupPath + Module.bx<string>(1194394212u));
                        batchWriter.Close();
                    }
                    finally
                    {
                        if (batchWriter != null)
                        {
                            batchWriter.Dispose();
                        }
                    }

                    System.Diagnostics.Process.Start(new ProcessStartInfo()
                    {
                        WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
                        FileName = System.Windows.Forms.Application.StartupPath + Module.bv<string>(2392692325u)
                    });

                    while (!System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + Module.bu<string>(1111989049u)))
                    {
                        waitStart = System.DateTime.Now;
                        elapsed = System.DateTime.Now.Subtract(waitStart);
                        while (elapsed.Seconds < 2)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(1);
                            elapsed = System.DateTime.Now.Subtract(waitStart);
                        }
                    }

                    while (IsFileLocked(new FileInfo(System.Windows.Forms.Application.StartupPath + Module.bu<string>(1111989049u))))
                    {
                        waitStart = System.DateTime.Now;
                        elapsed = System.DateTime.Now.Subtract(waitStart);
                        while (elapsed.Seconds < 2)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(1);
                            elapsed = System.DateTime.Now.Subtract(waitStart);
                        }
                    }

                    var outputReader = new StreamReader(System.Windows.Forms.Application.StartupPath + Module.bw<string>(1462860321u));
                    try
                    {
                        outputBox.Text += Environment.NewLine;
                        outputBox.Text += Module.bz<string>(4256577823u);
                        outputBox.Text = outputBox.Text + Environment.NewLine + outputReader.ReadToEnd();
                        outputReader.Close();
                    }
                    finally
                    {
                        if (outputReader != null)
                        {
                            outputReader.Dispose();
                        }
                    }

                    return;
                }
            }
            else
            {
                LoadConfig(Module.bx<string>(1974312613u));

                if (!File.Exists(Application.StartupPath + Module.bx<string>(3700428904u) + targetFolder))
                {
                    Directory.Delete(Application.StartupPath + Module.bw<string>(4209897631u), true);
                    Directory.CreateDirectory(Application.StartupPath + Module.bx<string>(658478954u));
                }
                else if (CheckRemoteFileWithHeader(Application.StartupPath + Module.bw<string>(2661967645u) + targetFolder, sourceUrl2, Module.bx<string>(1234657952u)))
                {
                    if (isBusy2)
                    {
                        Directory.Delete(Application.StartupPath + Module.bv<string>(4013748324u), true);
                        Directory.CreateDirectory(Application.StartupPath + Module.bz<string>(2082832068u));
                    }
                    else
                    {
                        dr = System.Windows.Forms.MessageBox.Show(Module.bx<string>(2471496623u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(817021572u), Module.bw<string>(2190078663u),
                            System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1);

                        if (dr == DialogResult.No)
                        {
                            RunButton.Enabled = true;
                            var batchWriter = new StreamWriter(System.Windows.Forms.Application.StartupPath + Module.bw<string>(4147658310u), false);
                            try
                            {
                                batchWriter.WriteLine(Module.bx<string>(588278567u) + System.Windows.Forms.Application.StartupPath + Module.bu<string>(1600178055u));
                                batchWriter.WriteLine(targetFolder + Module.bz<string>(1793428815u) + System.Windows.Forms.Application.StartupPath + Module.bv<string>(2453834254u));
                                batchWriter.Close();
                            }
                            finally
                            {
                                if (batchWriter != null)
                                {
                                    batchWriter.Dispose();
                                }
                            }

                            Process.Start(new ProcessStartInfo()
                            {
                                WindowStyle = ProcessWindowStyle.Hidden,
                                FileName = System.Windows.Forms.Application.StartupPath + Module.bx<string>(1357869875u)
                            });

                            while (!File.Exists(Application.StartupPath + Module.bw<string>(1462860321u)))
                            {
                                waitStart = System.DateTime.Now;
                                elapsed = System.DateTime.Now.Subtract(waitStart);
                                while (elapsed.Seconds < 2)
                                {
                                    System.Windows.Forms.Application.DoEvents();
                                    System.Threading.Thread.Sleep(1);
                                    elapsed = System.DateTime.Now.Subtract(waitStart);
                                }
                            }

                            while (IsFileLocked(new System.IO.FileInfo(System.Windows.Forms.Application.StartupPath + Module.bv<string>(2453834254u))))
                            {
                                waitStart = System.DateTime.Now;
                                elapsed = System.DateTime.Now.Subtract(waitStart);
                                while (elapsed.Seconds < 2)
                                {
                                    System.Windows.Forms.Application.DoEvents();
                                    System.Threading.Thread.Sleep(1);
                                    elapsed = System.DateTime.Now.Subtract(waitStart);
                                }
                            }

                            var outputReader = new StreamReader(System.Windows.Forms.Application.StartupPath + Module.bw<string>(1462860321u));
                            try
                            {
                                outputBox.Text += Module.bx<string>(3267593699u);
                                outputBox.Text = outputBox.Text + Environment.NewLine + outputReader.ReadToEnd();
                                outputReader.Close();
                            }
                            finally
                            {
                                if (outputReader != null)
                                {
                                    outputReader.Dispose();
                                }
                            }

                            return;
                        }

                        if (dr != DialogResult.Yes)
                        {
                            RunButton.Enabled = true;
                            return;
                        }

                        Directory.Delete(Application.StartupPath + Module.bz<string>(2082832068u), true);
                        Directory.CreateDirectory(Application.StartupPath + Module.bu<string>(1600178055u));
                    }
                }
                else if (isBusy2)
                {
                    RunButton.Enabled = true;
                    isBusy2 = false;
                    mainTabs.SelectedTab = OutputTab;
                    ResetDisplay();

                    if (logText != "")
                    {
                        System.Windows.Forms.MessageBox.Show(Module.bz<string>(4192265989u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(3817323312u) + Environment.NewLine +
                            logText + Environment.NewLine + Module.bx<string>(1378001745u) + Environment.NewLine + Environment.NewLine + Module.bw<string>(906724638u), "",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(Module.bx<string>(2641085026u), "", System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    }

                    return;
                }
                else
                {
                    RunButton.Enabled = true;
                    var batchWriter = new StreamWriter(System.Windows.Forms.Application.StartupPath + Module.bw<string>(4147658310u), false);
                    try
                    {
                        batchWriter.WriteLine(Module.bu<string>(283033114u) + System.Windows.Forms.Application.StartupPath + Module.bv<string>(4013748324u));
                        batchWriter.WriteLine(targetFolder + Module.bw<string>(3185201638u) + System.Windows.Forms.Application.StartupPath + Module.bv<string>(2453834254u));
                        batchWriter.Close();
                    }
                    finally
                    {
                        if (batchWriter != null)
                        {
                            batchWriter.Dispose();
                        }
                    }

                    Process.Start(new ProcessStartInfo()
                    {
                        WindowStyle = ProcessWindowStyle.Hidden,
                        FileName = System.Windows.Forms.Application.StartupPath + Module.bv<string>(993799867u)
                    });

                    while (!File.Exists(Application.StartupPath + Module.bv<string>(2453834254u)))
                    {
                        waitStart = System.DateTime.Now;
                        elapsed = System.DateTime.Now.Subtract(waitStart);
                        while (elapsed.Seconds < 2)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(1);
                            elapsed = System.DateTime.Now.Subtract(waitStart);
                        }
                    }

                    while (IsFileLocked(new System.IO.FileInfo(System.Windows.Forms.Application.StartupPath + Module.bu<string>(1111989049u))))
                    {
                        waitStart = System.DateTime.Now;
                        elapsed = System.DateTime.Now.Subtract(waitStart);
                        while (elapsed.Seconds < 2)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(1);
                            elapsed = System.DateTime.Now.Subtract(waitStart);
                        }
                    }

                    var outputReader = new StreamReader(System.Windows.Forms.Application.StartupPath + Module.bv<string>(2453834254u));
                    try
                    {
                        outputBox.Text += Module.bz<string>(4256577823u);
                        outputBox.Text = outputBox.Text + Environment.NewLine + outputReader.ReadToEnd();
                        outputReader.Close();
                    }
                    finally
                    {
                        if (outputReader != null)
                        {
                            outputReader.Dispose();
                        }
                    }

                    return;
                }
            }

            if (Environment.Is64BitOperatingSystem)
            {
                LoadConfig(Module.bz<string>(679759340u));
                if (!TryDownloadToFile(sourceUrl2, Module.bw<string>(2391002981u)))
                {
                    if (isBusy2)
                    {
                        RunButton.Enabled = true;
                        logText = logText + Module.bx<string>(2560557546u) + Environment.NewLine;
                        isBusy2 = false;
                        mainTabs.SelectedTab = OutputTab;
                        ResetDisplay();

                        if (logText == "")
                        {
                            System.Windows.Forms.MessageBox.Show(Module.bx<string>(2641085026u), "", System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(Module.bz<string>(4192265989u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(4235140545u) + Environment.NewLine +
                                logText + Environment.NewLine + Module.bx<string>(1378001745u) + Environment.NewLine + Environment.NewLine + Module.bz<string>(228449863u), "",
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(Module.bu<string>(26305814u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(3869648546u), Module.bx<string>(473983210u),
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, 0, Module.bw<string>(2391002981u));
                        RunButton.Enabled = true;
                    }

                    return;
                }
            }
            else
            {
                LoadConfig(Module.bx<string>(1974312613u));
                if (!TryDownloadToFile(sourceUrl2, Module.bx<string>(1234657952u)))
                {
                    if (isBusy2)
                    {
                        RunButton.Enabled = true;
                        logText = logText + Module.bx<string>(2560557546u) + Environment.NewLine;
                        isBusy2 = false;
                        mainTabs.SelectedTab = OutputTab;
                        ResetDisplay();

                        if (logText != "")
                        {
                            System.Windows.Forms.MessageBox.Show(Module.bw<string>(2057798996u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(2177900693u) + Environment.NewLine +
                                logText + Environment.NewLine + Module.bw<string>(3683586980u) + Environment.NewLine + Environment.NewLine + Module.bu<string>(26305814u), "",
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(Module.bx<string>(2641085026u), "", System.Windows.Forms.MessageBoxButtons.OK,
                                System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(Module.bz<string>(228449863u) + Environment.NewLine + Environment.NewLine + Module.bv<string>(2682645287u), Module.bu<string>(1772816903u),
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, 0, Module.bu<string>(838822397u));
                        RunButton.Enabled = true;
                    }

                    return;
                }
            }

            if (Environment.Is64BitOperatingSystem)
            {
                LoadConfig(Module.bw<string>(3938932967u));
                using (WebClient client = new WebClient())
                {
                    webClient = client;
                    webClient.Headers.Add(Module.bz<string>(2455788813u), Module.bx<string>(292796380u));
                    webClient.Headers.Add(Module.bu<string>(227798348u), userAgent);
                    webClient.Headers.Add(Module.bw<string>(56439976u), Module.bw<string>(2391002981u));
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(ProcessDownloadCompletion);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ReportDownloadProgress3);
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(sourceUrl2), System.Windows.Forms.Application.StartupPath + Module.bv<string>(527068610u) + fileName2);
                }
            }
            else
            {
                LoadConfig(Module.bw<string>(1129656336u));
                using (WebClient client = new WebClient())
                {
                    webClient = client;
                    webClient.Headers.Add(Module.bv<string>(2745376977u), Module.bz<string>(4276888462u));
                    webClient.Headers.Add(Module.bu<string>(227798348u), userAgent);
                    webClient.Headers.Add(Module.bx<string>(282730445u), Module.bu<string>(838822397u));
                    webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(ProcessDownloadCompletion);
                    webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ReportDownloadProgress3);
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(sourceUrl2), System.Windows.Forms.Application.StartupPath + Module.bv<string>(527068610u) + fileName2);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if ((isBusy2 == true))
            {
                ResetDisplay();
            }

            System.Windows.Forms.MessageBox.Show(ex.Message);
            RunButton.Enabled = true;
        }
    }
}
