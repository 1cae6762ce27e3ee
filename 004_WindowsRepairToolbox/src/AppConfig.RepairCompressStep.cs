using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Ionic.Zip;
using System.Management;
using System.Threading;
using System.ComponentModel;
using System.Reflection;

public partial class AppConfig : Form
{
    private void InstallUpdate(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            StreamWriter logWriter;
            ResetStopwatch(downloadStopwatch);
            SetProgressValue(progressBar, 0);
            if (IsCancelled(e))
            {
                if (IsInternetAvailable())
                {
                    ShowMessageBoxWithDefault(Module.bn<string>(3236504012U), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bm<string>(4249966245U), fileName)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bo<string>(156646493U), fileName));
                    }
                }
                else
                {
                    ShowMessageBoxWithDefault(Module.bo<string>(2327551103U), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    if (FileExists(JoinThreeStrings(GetStartupPath(), Module.bm<string>(4249966245U), fileName)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), Module.bn<string>(3045041230U), fileName));
                    }
                }
            }
            SetControlText(bytesLabel, Module.bm<string>(2440205788U));
            SetControlText(speedLabel, Module.bq<string>(3950612616U));
            SetControlText(percentLabel, Module.bo<string>(2442420873U));
            if (IsCancelled(e))
            {
                return;
            }
            if (GetFileLength(CreateFileInfo(JoinThreeStrings(GetStartupPath(), Module.bq<string>(719429793U), fileName))) == totalBytes)
            {
                logWriter = CreateStreamWriter(JoinStrings(GetStartupPath(), Module.bp<string>(1896738572U)), true);
                try
                {
                    logWriter.WriteLine(Module.bm<string>(1312953470U), DateTime.Now.ToShortTimeString());
                    logWriter.WriteLine("");
                    logWriter.Close();
                }
                finally
                {
                    if (logWriter != null)
                    {
                        logWriter.Dispose();
                    }
                }
                ApplyUpdate();
            }
            else if (updatePackageRetries < 2)
            {
                updatePackageRetries++;
                if (File.Exists(Application.StartupPath + Module.bp<string>(2686812224U) + fileName))
                {
                    File.Delete(Application.StartupPath + Module.bn<string>(3045041230U) + fileName);
                }
                statusGroup.Text = Module.bq<string>(2262593985U);
                StartUpdatePackageDownload();
            }
            else
            {
                if (File.Exists(Application.StartupPath + Module.bm<string>(4249966245U) + fileName))
                {
                    File.Delete(Application.StartupPath + Module.bp<string>(2686812224U) + fileName);
                }
                MessageBox.Show(Module.bm<string>(2750061764U), Module.bo<string>(2745149632U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                updatePackageRetries = 0;
                progressBar.Value = 0;
                bytesLabel.Text = Module.bm<string>(2440205788U);
                speedLabel.Text = Module.bp<string>(2562673335U);
                percentLabel.Text = Module.bo<string>(2442420873U);
                statusGroup.Text = Module.bp<string>(1997687195U);
                ResetControlStates();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ResetControlStates();
        }
    }

    private void ApplyUpdate()
    {
        DateTime waitStart = default(DateTime);
        System.Diagnostics.Process launcher = null;
        try
        {
            StreamWriter logWriter;
            StreamWriter batchWriter;
            logWriter = CreateStreamWriter(JoinStrings(GetStartupPath(), Module.bn<string>(2443760162U)), true);
            try
            {
                logWriter.WriteLine(Module.bm<string>(3938459076U), DateTime.Now.ToShortTimeString());
                logWriter.Close();
            }
            finally
            {
                if (logWriter != null)
                {
                    logWriter.Dispose();
                }
            }
            if (Environment.Is64BitOperatingSystem)
            {
                ReadConfig(Module.bp<string>(3109660147U));
                string archivePath = Application.StartupPath + Module.bq<string>(719429793U) + fileName;
                string extractPath = Application.StartupPath + Module.bp<string>(1996957934U);
                using (ZipFile archive = ZipFile.Read(archivePath))
                {
                    foreach (ZipEntry entry in archive)
                    {
                        entry.Extract(extractPath, ExtractExistingFileAction.OverwriteSilently);
                    }
                }
                batchWriter = new StreamWriter(Application.StartupPath + Module.bo<string>(2951513023U), false);
                try
                {
                    batchWriter.WriteLine(Module.bn<string>(1871678817U) + Application.StartupPath + Module.bo<string>(2052757539U));
                    batchWriter.WriteLine(fileName + Module.bm<string>(1196256840U));
                    batchWriter.Close();
                }
                finally
                {
                    if (batchWriter != null)
                    {
                        batchWriter.Dispose();
                    }
                }
                launcher = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = Application.StartupPath + Module.bo<string>(2951513023U)
                });
            }
            else
            {
                ReadConfig(Module.bq<string>(3334652642U));
                string archivePath = Application.StartupPath + Module.bp<string>(2686812224U) + fileName;
                string extractPath = Application.StartupPath + Module.bo<string>(2052757539U);
                using (ZipFile archive = ZipFile.Read(archivePath))
                {
                    foreach (ZipEntry entry in archive)
                    {
                        entry.Extract(extractPath, ExtractExistingFileAction.OverwriteSilently);
                    }
                }
                batchWriter = new StreamWriter(Application.StartupPath + Module.bp<string>(2807463962U), false);
                try
                {
                    batchWriter.WriteLine(Module.bp<string>(2785327799U) + Application.StartupPath + Module.bn<string>(4241584080U));
                    batchWriter.WriteLine(fileName + Module.bm<string>(1196256840U));
                    batchWriter.Close();
                }
                finally
                {
                    if (batchWriter != null)
                    {
                        batchWriter.Dispose();
                    }
                }
                launcher = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = Application.StartupPath + Module.bp<string>(2807463962U)
                });
            }
            while (!IsProcessRunning(fileName))
            {
                bool launcherExited = launcher == null || launcher.HasExited;
                waitStart = DateTime.Now;
                while (DateTime.Now.Subtract(waitStart).Seconds < 1)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                if (launcherExited)
                {
                    break;
                }
            }
            if (File.Exists(Application.StartupPath + Module.bp<string>(1896738572U)))
            {
                logWriter = new StreamWriter(Application.StartupPath + Module.bo<string>(2815367705U), true);
                try
                {
                    logWriter.WriteLine(Module.bn<string>(1374455427U), DateTime.Now.ToShortTimeString());
                    logWriter.WriteLine("");
                    logWriter.Close();
                }
                finally
                {
                    if (logWriter != null)
                    {
                        logWriter.Dispose();
                    }
                }
            }
            if (!ks)
            {
                StartSetupDownload();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ResetControlStates();
        }
    }

    private void StartSetupDownload()
    {
        Match match = default(Match);
        string downloadUrl = default(string);
        try
        {
            if (IsCheckBoxChecked(Compress))
            {
                if (StringNotEquals(GetControlText(statusGroup), Module.bn<string>(908502877U)))
                {
                    SetControlText(statusGroup, Module.bn<string>(2493209307U));
                }
                StreamWriter logWriter;
                logWriter = CreateStreamWriter(JoinStrings(GetStartupPath(), Module.bp<string>(1896738572U)), true);
                try
                {
                    logWriter.WriteLine(Module.bp<string>(537382791U), DateTime.Now.ToShortTimeString());
                    logWriter.Close();
                }
                finally
                {
                    if (logWriter != null)
                    {
                        logWriter.Dispose();
                    }
                }
                ReadConfig(Module.bo<string>(2015570143U));
                string page;
                page = string.Empty;
                WebClient client;
                webClient = client = new WebClient();
                try
                {
                    page = webClient.DownloadString(downloadUrl);
                    match = new Regex(Module.bq<string>(4037751921U)).Match(page);
                    if (match.Success)
                    {
                        downloadUrl = match.ToString();
                        webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(OnSetupCompleted);
                        webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(OnCompressStepDownloadProgress);
                        downloadStopwatch.Start();
                        webClient.DownloadFileAsync(new Uri(downloadUrl), Application.StartupPath + Module.bp<string>(2606945661U) + fileName);
                    }
                    else
                    {
                        throw new InvalidOperationException();
                    }
                }
                finally
                {
                    if (client != null)
                    {
                        client.Dispose();
                    }
                }
            }
            else
            {
                StartPrimaryDownload();
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ResetControlStates();
        }
    }

    private void OnCompressStepDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.bn<string>(3426168370U), (GetBytesReceived(e) / 1024d / GetElapsed(downloadStopwatch).TotalSeconds).ToString(Module.bm<string>(1264526538U)));
        totalBytes = e.TotalBytesToReceive;
        progressBar.Value = e.ProgressPercentage;
        bytesLabel.Text = string.Format(Module.bo<string>(122632570U), (e.BytesReceived / 1024d / 1024d).ToString(Module.bp<string>(3987058660U)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bp<string>(3987058660U)));
        percentLabel.Text = e.ProgressPercentage + Module.bq<string>(1923648311U);
    }
}
