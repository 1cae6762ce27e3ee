using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form {
    private void OnUpdatePackageDownloadCompleted(object sender, AsyncCompletedEventArgs e) {
        try {
            ResetStopwatch(downloadTimer);
            SetProgressValue(progressBar, 0);
            if (IsCancelled(e) && !IsInternetAvailable()) {
                ShowMessageBox(Module.bo<string>(1467175315u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.br<string>(3050643973u), archiveName))) {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(983508382u), archiveName));
                }
            } else if (IsCancelled(e)) {
                ShowMessageBox(Module.br<string>(2954026286u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (FileExists(ConcatThreeStrings(GetStartupPath(), Module.bo<string>(2044703362u), archiveName))) {
                    DeleteFile(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(983508382u), archiveName));
                }
            }
            SetControlText(sizeLabel, Module.bo<string>(278914302u));
            SetControlText(speedLabel, Module.bp<string>(3118066190u));
            SetControlText(percentLabel, Module.br<string>(2712800484u));
            if (!IsCancelled(e)) {
                if (GetFileLength(CreateFileInfo(ConcatThreeStrings(GetStartupPath(), Module.bp<string>(983508382u), archiveName))) == totalBytes) {
                    updatePackageRetries = 0;
                    using (StreamWriter logWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bp<string>(55742271u)), true)) {
                        logWriter.WriteLine(Module.bq<string>(578656457u), DateTime.Now.ToShortTimeString());
                        logWriter.WriteLine("");
                        logWriter.Close();
                    }
                    InstallPackage();
                } else if (updatePackageRetries < 2) {
                    updatePackageRetries++;
                    if (File.Exists(Application.StartupPath + Module.bq<string>(1307565318u) + archiveName)) {
                        File.Delete(Application.StartupPath + Module.br<string>(3050643973u) + archiveName);
                    }
                    statusGroup.Text = Module.bq<string>(2675052262u);
                    DownloadUpdatePackage();
                } else {
                    if (File.Exists(Application.StartupPath + Module.bn<string>(2083969439u) + archiveName)) {
                        File.Delete(Application.StartupPath + Module.bn<string>(2083969439u) + archiveName);
                    }
                    MessageBox.Show(Module.bo<string>(4119372166u), Module.bq<string>(2494976450u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    updatePackageRetries = 0;
                    progressBar.Value = 0;
                    sizeLabel.Text = Module.bq<string>(124780922u);
                    speedLabel.Text = Module.bq<string>(1867163510u);
                    percentLabel.Text = Module.br<string>(2712800484u);
                    statusGroup.Text = Module.bq<string>(1946652226u);
                    ShowIdleState();
                }
            }
        } catch (Exception ex) {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ShowIdleState();
        }
    }
    private void InstallPackage() {
        DateTime startTime;
        DateTime now;
        TimeSpan elapsed;
        try {
            using (StreamWriter logWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bn<string>(561905972u)), true)) {
                logWriter.WriteLine(Module.bn<string>(1186370502u), DateTime.Now.ToShortTimeString());
                logWriter.Close();
            }
            if (Environment.Is64BitOperatingSystem) {
                LoadConfig(Module.bn<string>(1461988586u));
                string archivePath = Application.StartupPath + Module.bp<string>(983508382u) + archiveName;
                string targetFolder = Application.StartupPath + Module.bq<string>(1868320194u);
                using (ZipFile zip = ZipFile.Read(archivePath)) {
                    foreach (ZipEntry entry in zip) {
                        entry.Extract(targetFolder);
                    }
                }
                using (StreamWriter scriptWriter = new StreamWriter(Application.StartupPath + Module.br<string>(2886109109u), false)) {
                    scriptWriter.WriteLine(Module.br<string>(3664012358u) + Application.StartupPath + Module.bq<string>(1868320194u));
                    scriptWriter.WriteLine(fileName2 + Module.bq<string>(1166725039u));
                    scriptWriter.Close();
                }
                Process launcher = Process.Start(new ProcessStartInfo() { WindowStyle = ProcessWindowStyle.Hidden, FileName = Application.StartupPath + Module.br<string>(2886109109u) });
                while (!IsProcessRunning(processName)) {
                    bool launcherExited = launcher == null || launcher.HasExited;
                    startTime = DateTime.Now;
                    while (true) {
                        now = DateTime.Now;
                        elapsed = now.Subtract(startTime);
                        if (elapsed.Seconds >= 1) {
                            break;
                        }
                        Application.DoEvents();
                        Thread.Sleep(1);
                    }
                    if (launcherExited) {
                        break;
                    }
                }
                launcher?.Dispose();
            } else {
                LoadConfig(Module.bo<string>(1564646129u));
                string archivePath = Application.StartupPath + Module.br<string>(3050643973u) + archiveName;
                string targetFolder = Application.StartupPath + Module.bo<string>(1868228950u);
                using (ZipFile zip = ZipFile.Read(archivePath)) {
                    foreach (ZipEntry entry in zip) {
                        entry.Extract(targetFolder);
                    }
                }
                using (StreamWriter scriptWriter = new StreamWriter(Application.StartupPath + Module.bo<string>(2217610450u), false)) {
                    scriptWriter.WriteLine(Module.bn<string>(3377377112u) + Application.StartupPath + Module.bo<string>(1868228950u));
                    scriptWriter.WriteLine(fileName2 + Module.bn<string>(3872198282u));
                    scriptWriter.Close();
                }
                Process launcher = Process.Start(new ProcessStartInfo() { WindowStyle = ProcessWindowStyle.Hidden, FileName = Application.StartupPath + Module.bp<string>(1762045518u) });
                while (!IsProcessRunning(processName)) {
                    bool launcherExited = launcher == null || launcher.HasExited;
                    startTime = DateTime.Now;
                    while (true) {
                        now = DateTime.Now;
                        elapsed = now.Subtract(startTime);
                        if (elapsed.Seconds >= 1) {
                            break;
                        }
                        Application.DoEvents();
                        Thread.Sleep(1);
                    }
                    if (launcherExited) {
                        break;
                    }
                }
                launcher?.Dispose();
            }
            if (File.Exists(Application.StartupPath + Module.bo<string>(1706600367u))) {
                using (StreamWriter logWriter = new StreamWriter(Application.StartupPath + Module.br<string>(2825391394u), true)) {
                    logWriter.WriteLine(Module.br<string>(1559367198u), DateTime.Now.ToShortTimeString());
                    logWriter.WriteLine("");
                    logWriter.Close();
                }
            }
            if (stopRequested) {
                return;
            }
            CheckForUpdates();
        } catch (Exception ex) {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ShowIdleState();
        }
    }
    private void CheckForUpdates() {
        try {
            if (GetCheckBoxChecked(NotifyOnUpdateCheckBox)) {
                if (StringNotEquals(GetControlText(statusGroup), Module.br<string>(1781303082u))) {
                    SetControlText(statusGroup, Module.bn<string>(969620968u));
                }
                using (StreamWriter logWriter = CreateStreamWriter(ConcatStrings(GetStartupPath(), Module.bp<string>(55742271u)), true)) {
                    logWriter.WriteLine(Module.br<string>(2812593348u), DateTime.Now.ToShortTimeString());
                    logWriter.Close();
                }
                LoadConfig(Module.br<string>(1372367239u));
                var page = String.Empty;
                using (webClient = new WebClient()) {
                    page = webClient.DownloadString(downloadUrl2);
                    var match = new Regex(Module.bq<string>(496206514u)).Match(page);
                    if (match.Success) {
                        string url = match.ToString();
                        webClient.DownloadFileCompleted += ShowFinalStatus;
                        webClient.DownloadProgressChanged += OnDownloadProgress6;
                        downloadTimer.Start();
                        webClient.DownloadFileAsync(new Uri(url), Application.StartupPath + Module.bp<string>(1043420107u) + fileName2);
                    } else {
                        throw new InvalidOperationException();
                    }
                }
            } else {
                DownloadHealthCheckFile();
            }
        } catch (Exception ex) {
            webClient = null;
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            ShowIdleState();
        }
    }
    private void OnDownloadProgress6(object sender, DownloadProgressChangedEventArgs e) {
        speedLabel.Text = string.Format(Module.bq<string>(1451150871u), (GetBytesReceived(e) / 1024d / GetElapsed(downloadTimer).TotalSeconds).ToString(Module.bq<string>(2813363220u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.br<string>(2897801590u);
        sizeLabel.Text = string.Format(Module.bn<string>(1904789737u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bo<string>(2427289781u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bo<string>(2427289781u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
