using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public partial class DownloadForm : Form
{
    private void OnUpdateClick4(object sender, EventArgs e)
    {
        bool updateNeeded = false;
        try
        {
            if (IsDownloading())
            {
                MessageBox.Show(Module.bq<string>(1121520630u), Module.br<string>(1803718317u), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            UpdateElapsedTimer();
            if (isBusy && resumePending)
            {
                try
                {
                    ResetState();
                    resumePending = false;
                    return;
                }
                catch (Exception resetError)
                {
                    MessageBox.Show(resetError.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                }
            }
            ReadVersionInfo(Module.bq<string>(1360276504u));
            if (isBusy && sourceUrl == Module.bq<string>(1211427449u))
            {
                startButton4.PerformClick();
                return;
            }
            if (Application.StartupPath.Contains(Module.bo<string>(1566080164u)) && !isBusy)
            {
                MessageBox.Show(string.Concat(new string[]
                {
                    Module.bn<string>(3892167403u),
                    Environment.NewLine,
                    Environment.NewLine,
                    Module.bo<string>(2859602927u),
                    Application.StartupPath.ToString(),
                    Environment.NewLine,
                    Environment.NewLine,
                    Module.bn<string>(1128668392u)
                }), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                return;
            }
            ConfirmButtonZi.Enabled = false;
            LoadConfig(Module.bo<string>(2577257608u));
            if (File.Exists(Application.StartupPath + Module.bo<string>(3852542428u) + fileName) && File.Exists(Application.StartupPath + Module.bn<string>(2660136677u)))
            {
                updateNeeded = false;
                if (HasInternetConnection())
                {
                    using (webClient = new WebClient())
                    {
                        string versionPage = webClient.DownloadString(downloadUrl2);
                        Match versionMatch = new Regex(Module.bq<string>(2726700880u)).Match(versionPage);
                        if (versionMatch.Success)
                        {
                            string onlineVersion = versionMatch.Value;
                            updateNeeded = IsDownloadNeeded(Application.StartupPath + Module.bq<string>(2160775778u) + fileName, onlineVersion);
                        }
                    }
                    webClient = null;
                }
                if (!updateNeeded)
                {
                    if (isBusy)
                    {
                        ConfirmButtonZi.Enabled = true;
                        startButton4.PerformClick();
                        return;
                    }
                    ConfirmButtonZi.Enabled = true;
                    using (StreamWriter batchFile = new StreamWriter(Application.StartupPath + Module.bp<string>(2819354636u), false))
                    {
                        batchFile.WriteLine(Application.StartupPath + Module.bo<string>(4075100236u) + Process.GetCurrentProcess().ProcessName);
                        batchFile.WriteLine(Application.StartupPath + Module.bp<string>(2373533519u));
                        batchFile.WriteLine(Application.StartupPath + Module.bn<string>(3169882521u));
                        batchFile.Close();
                    }
                    using (StreamWriter launcherFile = new StreamWriter(Application.StartupPath + Module.bq<string>(4096112186u), false))
                    {
                        launcherFile.WriteLine(Module.bp<string>(2318623960u) + Application.StartupPath + Module.bp<string>(2528375694u));
                        launcherFile.WriteLine(string.Concat(new string[]
                        {
                            fileName,
                            Module.bp<string>(1689368758u),
                            Application.StartupPath,
                            Module.bo<string>(2504991431u),
                            Application.StartupPath,
                            Module.bo<string>(1789323567u)
                        }));
                        launcherFile.Close();
                    }
                    ProcessStartInfo launcherStartInfo = new ProcessStartInfo();
                    launcherStartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    launcherStartInfo.FileName = Application.StartupPath + Module.br<string>(3167895083u);
                    Process.Start(launcherStartInfo);
                    return;
                }
                if (!isBusy && !isPaused)
                {
                    DialogResult answer = MessageBox.Show(string.Concat(Module.bq<string>(1441471425u), Environment.NewLine, Environment.NewLine, Module.bp<string>(4196363995u)), Module.bp<string>(1479477955u), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (answer == DialogResult.No)
                    {
                        ConfirmButtonZi.Enabled = true;
                        using (StreamWriter batchFile = new StreamWriter(Application.StartupPath + Module.bo<string>(1789323567u), false))
                        {
                            batchFile.WriteLine(Application.StartupPath + Module.br<string>(3176890851u) + Process.GetCurrentProcess().ProcessName);
                            batchFile.WriteLine(Application.StartupPath + Module.bn<string>(3782469835u));
                            batchFile.WriteLine(Application.StartupPath + Module.bq<string>(3560852974u));
                            batchFile.Close();
                        }
                        using (StreamWriter launcherFile = new StreamWriter(Application.StartupPath + Module.br<string>(3167895083u), false))
                        {
                            launcherFile.WriteLine(Module.bq<string>(263323693u) + Application.StartupPath + Module.bp<string>(2528375694u));
                            launcherFile.WriteLine(string.Concat(new string[]
                            {
                                fileName,
                                Module.bn<string>(2125741648u),
                                Application.StartupPath,
                                Module.bp<string>(3477201748u),
                                Application.StartupPath,
                                Module.bp<string>(2819354636u)
                            }));
                            launcherFile.Close();
                        }
                        ProcessStartInfo processStartInfo = new ProcessStartInfo();
                        processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
                        processStartInfo.FileName = Application.StartupPath + Module.bo<string>(1301972788u);
                        Process.Start(processStartInfo);
                        return;
                    }
                    if (answer != DialogResult.Yes)
                    {
                        ConfirmButtonZi.Enabled = true;
                        return;
                    }
                    File.Delete(Application.StartupPath + Module.bq<string>(2160775778u) + fileName);
                    File.Delete(Application.StartupPath + Module.br<string>(3167895083u));
                }
            }
            if (!TryDownloadData(downloadUrl2))
            {
                if (isBusy)
                {
                    ConfirmButtonZi.Enabled = true;
                    logText = logText + Module.bq<string>(2503875337u) + Environment.NewLine;
                    startButton4.PerformClick();
                    return;
                }
                MessageBox.Show(string.Concat(Module.bp<string>(1162042295u), Environment.NewLine, Environment.NewLine, Module.bn<string>(4164725024u)), Module.bp<string>(2662099131u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, default(MessageBoxOptions), Module.bq<string>(1565976944u));
                ConfirmButtonZi.Enabled = true;
                return;
            }
            string downloadPage = string.Empty;
            using (webClient = new WebClient())
            {
                ConfirmButtonZi.Enabled = false;
                LoadConfig(Module.br<string>(3383600855u));
                if (!Directory.Exists(targetPath))
                {
                    Directory.CreateDirectory(targetPath);
                }
                downloadPage = webClient.DownloadString(downloadUrl2);
                Match downloadMatch = new Regex(Module.bp<string>(2713944971u)).Match(downloadPage);
                if (downloadMatch.Success)
                {
                    string packageUrl = downloadMatch.Value;
                    webClient.DownloadFileCompleted += OnDownloadCompleted42;
                    webClient.DownloadProgressChanged += OnDownloadProgressChanged41;
                    stopwatch.Start();
                    webClient.DownloadFileAsync(new Uri(packageUrl), Application.StartupPath + Module.bp<string>(3084015929u) + fileName);
                }
            }
        }
        catch (Exception ex)
        {
            webClient = null;
            if (isBusy)
            {
                ConfirmButtonZi.Enabled = true;
                logText = logText + Module.br<string>(2071390742u) + Environment.NewLine;
                startButton4.PerformClick();
            }
            else
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            ConfirmButtonZi.Enabled = true;
        }
    }

    private void OnDownloadProgressChanged41(object sender, DownloadProgressChangedEventArgs e)
    {
        speedLabel.Text = string.Format(Module.bn<string>(294455189u), (e.BytesReceived / 1024d / stopwatch.Elapsed.TotalSeconds).ToString(Module.br<string>(1900631700u)));
        progressBar.Value = e.ProgressPercentage;
        percentLabel.Text = e.ProgressPercentage.ToString() + Module.bn<string>(2022900178u);
        sizeLabel.Text = string.Format(Module.br<string>(3671995678u), (e.BytesReceived / 1024d / 1024d).ToString(Module.bq<string>(2989800290u)), (e.TotalBytesToReceive / 1024d / 1024d).ToString(Module.bq<string>(2989800290u)));
        totalBytes = e.TotalBytesToReceive;
    }
}
