using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    private static bool IsEntryInsideFolder(string baseFolder, string entryName)
    {
        string basePath = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string targetPath = Path.GetFullPath(Path.Combine(basePath, entryName));
        return targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
    }
    private void ApplyUpdate()
    {
        try
        {
            using (StreamWriter streamWriter = new StreamWriter(Application.StartupPath + Module.bo<string>(3462415158u), true))
            {
                streamWriter.WriteLine(Module.bp<string>(1296322008u), DateTime.Now.ToShortTimeString());
                streamWriter.Close();
            }
            if (Environment.Is64BitOperatingSystem)
            {
                LoadConfig(Module.bq<string>(1276094653u));
                string zipPath = Application.StartupPath + Module.bp<string>(3026832109u) + fileName2;
                string destinationDirectoryPath = Application.StartupPath + Module.bq<string>(862005536u);
                using (ZipFile zipFile = ZipFile.Read(zipPath))
                {
                    foreach (ZipEntry current in zipFile)
                    {
                        if (!IsEntryInsideFolder(destinationDirectoryPath, current.FileName))
                        {
                            continue;
                        }
                        current.Extract(destinationDirectoryPath);
                    }
                }
                using (StreamWriter streamWriter2 = new StreamWriter(Application.StartupPath + Module.br<string>(731454363u), false))
                {
                    streamWriter2.WriteLine(Module.bn<string>(2738328962u) + Application.StartupPath + Module.br<string>(1041326601u));
                    streamWriter2.WriteLine(fileName + Module.br<string>(4217525014u));
                    streamWriter2.Close();
                }
            }
            else
            {
                LoadConfig(Module.bp<string>(4020681220u));
                string zipPath = Application.StartupPath + Module.bq<string>(4149329454u) + fileName2;
                string destinationDirectoryPath = Application.StartupPath + Module.bn<string>(19666815u);
                using (ZipFile zipFile = ZipFile.Read(zipPath))
                {
                    foreach (ZipEntry current in zipFile)
                    {
                        if (!IsEntryInsideFolder(destinationDirectoryPath, current.FileName))
                        {
                            continue;
                        }
                        current.Extract(destinationDirectoryPath);
                    }
                }
                using (StreamWriter streamWriter3 = new StreamWriter(Application.StartupPath + Module.bo<string>(3942086436u), false))
                {
                    streamWriter3.WriteLine(Module.bp<string>(2318623960u) + Application.StartupPath + Module.bn<string>(19666815u));
                    streamWriter3.WriteLine(fileName + Module.bn<string>(3140988606u));
                    streamWriter3.Close();
                }
            }
            Process.Start(new ProcessStartInfo
            {
                WindowStyle = ProcessWindowStyle.Hidden,
                FileName = Application.StartupPath + Module.bn<string>(3572542165u)
            });
            while (!IsProcessRunning(targetPath2))
            {
                DateTime t = DateTime.Now;
                while (true)
                {
                    DateTime now = DateTime.Now;
                    TimeSpan timeSpan = now.Subtract(t);
                    if (timeSpan.Seconds >= 1)
                    {
                        break;
                    }
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
            }
            if (File.Exists(Application.StartupPath + Module.br<string>(456729905u)))
            {
                using (StreamWriter streamWriter4 = new StreamWriter(Application.StartupPath + Module.bp<string>(2060368243u), true))
                {
                    streamWriter4.WriteLine(Module.bn<string>(1052706860u), DateTime.Now.ToShortTimeString());
                    streamWriter4.WriteLine("");
                    streamWriter4.Close();
                }
            }
            if (!advancedMode)
            {
                DownloadUpdate3();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            axn();
        }
    }
    private void DownloadUpdate3()
    {
        try
        {
            if (altShortcutCheck.Checked)
            {
                if (statusGroup.Text == Module.br<string>(2358998438u))
                {
                    statusGroup.Text = Module.bn<string>(1421630468u);
                }
                using (StreamWriter streamWriter = new StreamWriter(Application.StartupPath + Module.bq<string>(2616930920u), true))
                {
                    streamWriter.WriteLine(Module.bo<string>(2416231u), DateTime.Now.ToShortTimeString());
                    streamWriter.Close();
                }
                LoadConfig(Module.br<string>(3383600855u));
                string text = string.Empty;
                using (this.webClient = new WebClient())
                {
                    text = this.webClient.DownloadString(this.downloadUrl2);
                    Regex regex = new Regex(Module.bo<string>(1369850878u));
                    Match match = regex.Match(text);
                    if (match.Success)
                    {
                        string url = match.ToString();
                        this.webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(this.OnDownloadProgress7);
                        this.stopwatch.Start();
                        this.webClient.DownloadFileAsync(new Uri(url), Application.StartupPath + Module.bo<string>(1109171477u) + this.fileName);
                        this.webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.OnDownloadCompleted64);
                    }
                }
            }
            else
            {
                this.DownloadUpdate4();
            }
        }
        catch (Exception ex)
        {
            this.webClient = null;
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            axn();
        }
    }
    private void OnDownloadProgress7(object sender, DownloadProgressChangedEventArgs e)
    {
        long totalBytesReceived = e.BytesReceived;
        this.speedLabel.Text = string.Format(Module.bp<string>(2528236625u), (totalBytesReceived / 1024.0 / this.stopwatch.Elapsed.TotalSeconds).ToString(Module.bn<string>(4042620944u)));
        this.progressBar.Value = e.ProgressPercentage;
        this.percentLabel.Text = e.ProgressPercentage + Module.bo<string>(3614077979u);
        this.sizeLabel.Text = string.Format(Module.bq<string>(116565489u), (e.BytesReceived / 1024.0 / 1024.0).ToString(Module.bo<string>(3672494300u)), (e.TotalBytesToReceive / 1024.0 / 1024.0).ToString(Module.bo<string>(3672494300u)));
        this.totalBytes = e.TotalBytesToReceive;
    }
    private void OnDownloadCompleted64(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.stopwatch.Reset();
            this.progressBar.Value = 0;
            if (e.Cancelled && !this.HasInternetConnection())
            {
                MessageBox.Show(Module.bo<string>(484282250u), "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bo<string>(1109171477u) + fileName))
                {
                    File.Delete(Application.StartupPath + Module.bn<string>(683783252u) + fileName);
                }
            }
            else if (e.Cancelled && this.HasInternetConnection())
            {
                MessageBox.Show(Module.br<string>(3078804805u), "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                if (File.Exists(Application.StartupPath + Module.bn<string>(683783252u) + fileName))
                {
                    File.Delete(Application.StartupPath + Module.br<string>(3678260584u) + fileName);
                }
            }
            this.sizeLabel.Text = Module.bq<string>(176105111u);
            this.speedLabel.Text = Module.bp<string>(4051408322u);
            this.percentLabel.Text = Module.bp<string>(1589297073u);
            this.statusGroup.Text = Module.bq<string>(4256361376u);
            if (e.Cancelled)
            {
                return;
            }
            if (new FileInfo(Application.StartupPath + Module.bp<string>(886705042u) + fileName).Length == this.totalBytes)
            {
                using (StreamWriter streamWriter = new StreamWriter(Application.StartupPath + Module.br<string>(456729905u), true))
                {
                    streamWriter.WriteLine(Module.bo<string>(2083873035u), DateTime.Now.ToShortTimeString());
                    streamWriter.WriteLine("");
                    streamWriter.Close();
                }
                this.DownloadUpdate4();
            }
            else if (this.retryCount22 >= 2)
            {
                if (File.Exists(Application.StartupPath + Module.bq<string>(2039605683u) + this.fileName))
                {
                    File.Delete(Application.StartupPath + Module.br<string>(3678260584u) + this.fileName);
                }
                MessageBox.Show(Module.bo<string>(3845411961u), Module.bq<string>(3771929888u), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.retryCount22 = 0;
                this.progressBar.Value = 0;
                this.sizeLabel.Text = Module.br<string>(3923652412u);
                this.speedLabel.Text = Module.bp<string>(4051408322u);
                this.percentLabel.Text = Module.bq<string>(205874922u);
                this.statusGroup.Text = Module.bo<string>(3732967406u);
                this.axn();
            }
            else
            {
                this.retryCount22++;
                if (File.Exists(Application.StartupPath + Module.bp<string>(886705042u) + this.fileName))
                {
                    File.Delete(Application.StartupPath + Module.bn<string>(683783252u) + this.fileName);
                }
                this.statusGroup.Text = Module.br<string>(2358998438u);
                this.DownloadUpdate3();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            axn();
        }
    }
}
