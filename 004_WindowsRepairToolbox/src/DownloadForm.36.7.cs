using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form
{
    private void OnUnzipCompleted(object sender, AsyncCompletedEventArgs e)
    {
        try
        {
            this.ResetStopwatch(this.stopwatch);
            this.SetProgressValue(this.progressBar, 0);
            if (this.IsCancelled(e) && !this.IsInternetAvailable())
            {
                this.ShowMessage(Module.bt<string>(1669582159U));
                if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bu<string>(1755715900U), this.fileName)))
                {
                    this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(670846739U), this.fileName));
                }
            }
            else if (this.IsCancelled(e) && this.IsInternetAvailable())
            {
                this.ShowMessage(Module.bs<string>(350484343U));
                if (this.FileExists(this.ConcatThreeStrings(this.GetStartupPath(), Module.bs<string>(670846739U), this.fileName)))
                {
                    this.DeleteFile(this.ConcatThreeStrings(this.GetStartupPath(), Module.bw<string>(2395782103U), this.fileName));
                }
            }
            this.SetControlText(this.bytesLabel, Module.bs<string>(2743228669U));
            this.SetControlText(this.speedLabel, Module.bu<string>(3038667837U));
            this.SetControlText(this.percentLabel, Module.bu<string>(2562652918U));
            this.SetControlText(this.statusGroup, Module.bs<string>(283604494U));
            if (this.IsCancelled(e))
            {
                return;
            }
            if (this.GetFileLength(this.CreateFileInfo(this.ConcatThreeStrings(this.GetStartupPath(), Module.bv<string>(4097312930U), this.fileName))) != this.totalBytes)
            {
                if (this.PanValue >= 2)
                {
                    MessageBox.Show(Module.bw<string>(416954091U), Module.bt<string>(2301590718U), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    this.PanValue = 0;
                    this.progressBar.Value = 0;
                    this.bytesLabel.Text = Module.bw<string>(1266035449U);
                    this.speedLabel.Text = Module.bv<string>(4096091595U);
                    this.percentLabel.Text = Module.bw<string>(4170348049U);
                    this.statusGroup.Text = Module.bw<string>(614929758U);
                    this.InitializeControls();
                }
                else
                {
                    this.PanValue++;
                    if (File.Exists(Application.StartupPath + Module.bw<string>(2395782103U) + this.fileName))
                    {
                        File.Delete(Application.StartupPath + Module.bs<string>(670846739U) + this.fileName);
                    }
                    this.statusGroup.Text = Module.bv<string>(2631178242U);
                    this.StartFallbackDownload();
                }
            }
            else
            {
                string zipPath = this.ConcatThreeStrings(this.GetStartupPath(), Module.bt<string>(1515648236U), this.fileName);
                string extractPath = this.ConcatText(this.GetStartupPath(), Module.bs<string>(1051291333U));
                ZipFile zip = this.OpenZipFile(zipPath);
                try
                {
                    IEnumerator<ZipEntry> entries = this.GetZipEntries(zip);
                    try
                    {
                        while (this.MoveToNextItem(entries))
                        {
                            this.ExtractZipEntry(entries.Current, extractPath);
                        }
                    }
                    finally
                    {
                        if (entries != null)
                        {
                            this.DisposeObject(entries);
                        }
                    }
                }
                finally
                {
                    if (zip != null)
                    {
                        this.DisposeObject(zip);
                    }
                }
                using (StreamWriter streamWriter = this.CreateStreamWriter(this.ConcatText(this.GetStartupPath(), Module.bu<string>(2680786520U)), true))
                {
                    streamWriter.WriteLine(Module.bu<string>(3739087262U), DateTime.Now.ToShortTimeString());
                    streamWriter.WriteLine("");
                    streamWriter.WriteLine(Module.bu<string>(3042539840U), DateTime.Now.ToShortTimeString());
                    streamWriter.WriteLine("");
                    streamWriter.Close();
                }
                this.RunInstallTask();
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message);
            this.InitializeControls();
        }
    }

    private void RunInstallTask()
    {
        this.IsRecording = true;
        if (this.IsCheckBoxChecked(this.ComponentOption33))
        {
            try
            {
                this.LoadConfigXml(Module.bt<string>(4097231475U));
                using (StreamWriter streamWriter = this.CreateStreamWriter(this.ConcatText(this.GetStartupPath(), Module.bs<string>(1130669823U)), true))
                {
                    streamWriter.WriteLine(Module.bt<string>(1382420127U), DateTime.Now.ToShortTimeString());
                    streamWriter.Close();
                }
                this.progressBar.Value = 10;
                this.statusGroup.Text = Module.bu<string>(2230309654U);
                using (StreamWriter streamWriter2 = new StreamWriter(Application.StartupPath + Module.bu<string>(1016866051U), false))
                {
                    streamWriter2.WriteLine(Application.StartupPath + Module.bs<string>(3136171904U) + AppDomain.CurrentDomain.FriendlyName);
                    streamWriter2.WriteLine(Application.StartupPath + Module.bv<string>(318915310U));
                    streamWriter2.WriteLine(Application.StartupPath + Module.bs<string>(939240993U));
                    streamWriter2.Close();
                }
                using (StreamWriter streamWriter3 = new StreamWriter(Application.StartupPath + Module.bw<string>(1320086240U), false))
                {
                    streamWriter3.WriteLine(Module.bv<string>(1155265881U) + Application.StartupPath + Module.bs<string>(3949906151U));
                    streamWriter3.WriteLine(this.targetPath + Module.bv<string>(3685401357U) + Application.StartupPath + Module.bt<string>(1380862229U) + Application.StartupPath + Module.bw<string>(1598955422U));
                    streamWriter3.Close();
                }
                Process.Start(new ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = Application.StartupPath + Module.bt<string>(2458102235U)
                });
                if (Environment.Is64BitOperatingSystem)
                {
                    this.LoadConfigXml(Module.bv<string>(2676402602U));
                    while (!this.IsProcessRunning(this.EmptyTextK))
                    {
                        DateTime waitStart = DateTime.Now;
                        TimeSpan waited = DateTime.Now.Subtract(waitStart);
                        while (waited.Seconds < 1)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                            waited = DateTime.Now.Subtract(waitStart);
                        }
                    }
                }
                else
                {
                    this.LoadConfigXml(Module.bs<string>(2425277280U));
                    while (!this.IsProcessRunning(this.EmptyTextK))
                    {
                        DateTime waitStart = DateTime.Now;
                        TimeSpan waited = DateTime.Now.Subtract(waitStart);
                        while (waited.Seconds < 1)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                            waited = DateTime.Now.Subtract(waitStart);
                        }
                    }
                }
                if (Environment.Is64BitOperatingSystem)
                {
                    this.LoadConfigXml(Module.bw<string>(4261120191U));
                    while (this.IsProcessRunning(this.EmptyTextK))
                    {
                        DateTime waitStart = DateTime.Now;
                        TimeSpan waited = DateTime.Now.Subtract(waitStart);
                        while (waited.Seconds < 2)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                            waited = DateTime.Now.Subtract(waitStart);
                        }
                    }
                }
                else
                {
                    this.LoadConfigXml(Module.bw<string>(2386535176U));
                    while (this.IsProcessRunning(this.EmptyTextK))
                    {
                        DateTime waitStart = DateTime.Now;
                        TimeSpan waited = DateTime.Now.Subtract(waitStart);
                        while (waited.Seconds < 2)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                            waited = DateTime.Now.Subtract(waitStart);
                        }
                    }
                }
                if (File.Exists(Application.StartupPath + Module.bs<string>(1130669823U)))
                {
                    using (StreamWriter streamWriter4 = new StreamWriter(Application.StartupPath + Module.bv<string>(3075786750U), true))
                    {
                        streamWriter4.WriteLine(Module.bs<string>(2698495607U), DateTime.Now.ToShortTimeString());
                        streamWriter4.WriteLine("");
                        streamWriter4.Close();
                    }
                }
                if (this.IsElevated)
                {
                    return;
                }
                this.RunAlternateInstall();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                this.InitializeControls();
            }
        }
        else
        {
            if (this.IsElevated)
            {
                return;
            }
            this.RunAlternateInstall();
        }
    }

    private void RunAlternateInstall()
    {
        if (this.IsCheckBoxChecked(this.ComponentOption04))
        {
            try
            {
                this.LoadConfigXml(Module.bu<string>(4150104031U));
                using (StreamWriter streamWriter = this.CreateStreamWriter(this.ConcatText(this.GetStartupPath(), Module.bv<string>(3075786750U)), true))
                {
                    streamWriter.WriteLine(Module.bu<string>(867736U), DateTime.Now.ToShortTimeString());
                    streamWriter.Close();
                }
                this.progressBar.Value = 20;
                this.statusGroup.Text = Module.bu<string>(2020610176U);
                using (StreamWriter streamWriter2 = new StreamWriter(Application.StartupPath + Module.bv<string>(2185348399U), false))
                {
                    streamWriter2.WriteLine(Module.bt<string>(1742009977U) + Application.StartupPath + Module.bv<string>(339999073U));
                    streamWriter2.WriteLine(this.targetPath + Module.bt<string>(1480468200U) + Application.StartupPath + Module.bu<string>(1033630425U));
                    streamWriter2.Close();
                }
                Process.Start(new ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = Application.StartupPath + Module.bu<string>(546782481U)
                });
                while (!this.IsProcessRunning(this.EmptyTextK))
                {
                    DateTime waitStart = DateTime.Now;
                    TimeSpan waited = DateTime.Now.Subtract(waitStart);
                    while (waited.Seconds < 1)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                        waited = DateTime.Now.Subtract(waitStart);
                    }
                }
                while (this.IsProcessRunning(this.EmptyTextK))
                {
                    DateTime waitStart = DateTime.Now;
                    TimeSpan waited = DateTime.Now.Subtract(waitStart);
                    while (waited.Seconds < 2)
                    {
                        Application.DoEvents();
                        Thread.Sleep(1);
                        waited = DateTime.Now.Subtract(waitStart);
                    }
                }
                if (File.Exists(Application.StartupPath + Module.bw<string>(10325059U)))
                {
                    using (StreamWriter streamWriter3 = new StreamWriter(Application.StartupPath + Module.bu<string>(2680786520U), true))
                    {
                        streamWriter3.WriteLine(Module.bw<string>(311280323U), DateTime.Now.ToShortTimeString());
                        streamWriter3.WriteLine("");
                        streamWriter3.Close();
                    }
                }
                if (this.IsElevated)
                {
                    return;
                }
                this.RunFirstTask();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                this.InitializeControls();
            }
        }
        else
        {
            if (this.IsElevated)
            {
                return;
            }
            this.RunFirstTask();
        }
    }
}
