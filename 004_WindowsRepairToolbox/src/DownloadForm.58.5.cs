using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;

public partial class DownloadForm : Form {

    private void ExtractArchive11(object sender, DoWorkEventArgs e)
    {
        if (Is64BitSystem())
        {
            LoadConfig("Windows Repair : Extracting Optimizer...");
            string archivePath = JoinThreeStrings(GetStartupPath(), "\\Test\\", fileName2);
            string outputFolder = CombinePaths(GetStartupPath(), "\\Optimizer\\");
            ZipFile zipFile = ReadZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntries(zipFile);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ExtractEntry(entries.Current, outputFolder);
                    }
                }
                finally
                {
                    if (entries != null)
                    {
                        DisposeResource(entries);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    DisposeResource(zipFile);
                }
            }
            MoveFile(CombinePaths(GetStartupPath(), "\\Test.cs"), CombinePaths(GetStartupPath(), "\\Optimizer\\Test.cs"));
        }
        else
        {
            LoadConfig("Windows Repair : Failed __offline__dled ZIP file!");
            string archivePath = JoinThreeStrings(GetStartupPath(), "\\Optimi.zip", fileName2);
            string outputFolder = CombinePaths(GetStartupPath(), "\\Optimi.exe");
            ZipFile zipFile = ReadZipFile(archivePath);
            try
            {
                IEnumerator<ZipEntry> entries = GetZipEntries(zipFile);
                try
                {
                    while (MoveNextEntry(entries))
                    {
                        ExtractEntry(entries.Current, outputFolder);
                    }
                }
                finally
                {
                    if (entries != null)
                    {
                        DisposeResource(entries);
                    }
                }
            }
            finally
            {
                if (zipFile != null)
                {
                    DisposeResource(zipFile);
                }
            }
            MoveFile(CombinePaths(GetStartupPath(), "\\Optimizer.cs"), CombinePaths(GetStartupPath(), "\\Optimi.cs"));
        }
    }

    private void OnWorkCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                if (Is64BitSystem())
                {
                    LoadConfig("Windows Repair : Running Optimizer...");
                    SetItemEnabled(RunButton, true);
                    SetProgressValue(progressBar2, 0);
                    SetControlText(bytesLabel2, "Optimizer");
                    SetControlText(speedLabel2, "Optimizing...");
                    SetControlText(percentLabel2, "Please wait while Optimizer optimizes your PC...");
                    SetControlText(messageLabel, "");
                    if (FileExists(JoinThreeStrings(GetStartupPath(), "\\Runner.txt", fileName2)))
                    {
                        DeleteFile(JoinThreeStrings(GetStartupPath(), "\\Runner.txt", fileName2));
                    }
                    TouchFiles(CombinePaths(GetStartupPath(), "\\Optimizer\\"));
                    StreamWriter streamWriter = CreateStreamWriter(CombinePaths(GetStartupPath(), "\\UPdata.dat"), false);
                    try
                    {
                        WriteTextLine(streamWriter, JoinThreeStrings("UTF-8", GetStartupPath(), "\\Actlog.txt"));
                        WriteTextLine(streamWriter, JoinFourStrings(targetFolder, "/", GetStartupPath(), "\\Windows_Repair_Toolbox.exe"));
                        CloseWriter(streamWriter);
                    }
                    finally
                    {
                        if (streamWriter != null)
                        {
                            DisposeResource(streamWriter);
                        }
                    }
                    if (!isBusy2)
                    {
                        ProcessStartInfo processStartInfo = CreateProcessStartInfo();
                        SetWindowStyle(processStartInfo, ProcessWindowStyle.Hidden);
                        SetProcessFileName(processStartInfo, CombinePaths(GetStartupPath(), "\\Optimizer\\ResInst.cmd"));
                        StartProcess(processStartInfo);
                        while (!File.Exists(Application.StartupPath + "\\UPdata.dat"))
                        {
                            DateTime waitStart = DateTime.Now;
                            while (DateTime.Now.Subtract(waitStart).Seconds < 2)
                            {
                                ProcessPendingEvents();
                                SleepThread(1);
                            }
                        }
                        while (IsFileLocked(new FileInfo(Application.StartupPath + "\\UPdata.dat")))
                        {
                            DateTime waitStart = DateTime.Now;
                            while (DateTime.Now.Subtract(waitStart).Seconds < 2)
                            {
                                Application.DoEvents();
                                Thread.Sleep(1);
                            }
                        }
                        using (StreamReader streamReader = new StreamReader(Application.StartupPath + "\\UPdata.dat"))
                        {
                            outputBox.Text += "DAT Log v3.0\n\nUser Preference Data";
                            outputBox.Text = outputBox.Text + Environment.NewLine + streamReader.ReadToEnd();
                            streamReader.Close();
                        }
                        return;
                    }
                    RunButton.Enabled = true;
                    isBusy2 = false;
                    mainTabs.SelectedTab = OutputTab;
                    ResetDisplay();
                    if (!(logText == ""))
                    {
                        MessageBox.Show("An error occurred! Please read the log file manually or contact the developer for assistance." + Environment.NewLine + Environment.NewLine + "Error in File:" + Environment.NewLine + logText + Environment.NewLine + "Optimization completed." + Environment.NewLine + Environment.NewLine + "For more information please view the Log File.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        MessageBox.Show("Optimzation completed successfully.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                }
                else
                {
                    LoadConfig("Windows Repair : Failed __offline__dled ZIP file!");
                    RunButton.Enabled = true;
                    progressBar2.Value = 0;
                    bytesLabel2.Text = "Error";
                    speedLabel2.Text = "An error has occured";
                    percentLabel2.Text = "Please review log and contact Developer for assitance";
                    messageLabel.Text = "";
                    if (File.Exists(Application.StartupPath + "\\Runner.txt" + fileName2))
                    {
                        File.Delete(Application.StartupPath + "\\Runner.txt" + fileName2);
                    }
                    TouchFiles(Application.StartupPath + "\\Optimizer\\");
                    using (StreamWriter streamWriter = new StreamWriter(Application.StartupPath + "\\UPdata.dat", false))
                    {
                        streamWriter.WriteLine("UTF-8" + Application.StartupPath + "\\Actlog.txt");
                        streamWriter.WriteLine(targetFolder + "/" + Application.StartupPath + "\\Windows_Repair_Toolbox.exe");
                        streamWriter.Close();
                    }
                    if (!isBusy2)
                    {
                        Process.Start(new ProcessStartInfo()
                        {
                            WindowStyle = ProcessWindowStyle.Hidden,
                            FileName = Application.StartupPath + "\\Optimizer\\ResInst.cmd"
                        });
                        while (!File.Exists(Application.StartupPath + "\\Windows_Repair_Toolbox.exe"))
                        {
                            DateTime waitStart = DateTime.Now;
                            while (DateTime.Now.Subtract(waitStart).Seconds < 2)
                            {
                                Application.DoEvents();
                                Thread.Sleep(1);
                            }
                        }
                        while (IsFileLocked(new FileInfo(Application.StartupPath + "\\Actlog.txt")))
                        {
                            DateTime waitStart = DateTime.Now;
                            while (DateTime.Now.Subtract(waitStart).Seconds < 2)
                            {
                                Application.DoEvents();
                                Thread.Sleep(1);
                            }
                        }
                        using (StreamReader streamReader = new StreamReader(Application.StartupPath + "\\UPdata.dat"))
                        {
                            outputBox.Text += "DAT Log v3.0\n\nUser Preference Data";
                            outputBox.Text = outputBox.Text + Environment.NewLine + streamReader.ReadToEnd();
                            streamReader.Close();
                        }
                        return;
                    }
                    RunButton.Enabled = true;
                    isBusy2 = false;
                    mainTabs.SelectedTab = OutputTab;
                    ResetDisplay();
                    if (logText == "")
                    {
                        MessageBox.Show("Optimzation completed successfully.", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        MessageBox.Show("An error occurred! Please read the log file manually or contact the developer for assistance." + Environment.NewLine + Environment.NewLine + "Error in File:" + Environment.NewLine + logText + Environment.NewLine + "Optimization completed." + Environment.NewLine + Environment.NewLine + "For more information please view the Log File.", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                progressBar2.Value = 0;
                bytesLabel2.Text = "Error";
                speedLabel2.Text = "An error has occured";
                percentLabel2.Text = "Please review log and contact Developer for assitance";
                messageLabel.Text = "";
                if (isBusy2)
                {
                    ResetDisplay();
                }
            }
        }
        else
        {
            MessageBox.Show(e.Error.Message);
            progressBar2.Value = 0;
            bytesLabel2.Text = "Error";
            speedLabel2.Text = "An error has occured";
            percentLabel2.Text = "Please review log and contact Developer for assitance";
            messageLabel.Text = "";
            if (!isBusy2)
            {
                RunButton.Enabled = true;
            }
            else
            {
                ResetDisplay();
            }
        }
    }

    private void ExtractEntries3(object sender, DoWorkEventArgs e)
    {
        // iterate through local test and extract them
        LoadConfig(
            "Windows Repair : Extracting Test (Please be patient, depending on your pc this may take several minutes)...");
        string archivePath = JoinThreeStrings(GetStartupPath(), "\\Test\\", fileName2);
        string outputFolder = CombinePaths(GetStartupPath(), "\\Optimizer\\");
        ZipFile zipFile = ReadZipFile(archivePath);
        try
        {
            IEnumerator<ZipEntry> entries = GetZipEntries(zipFile);
            try
            {
                while (MoveNextEntry(entries))
                {
                    ZipEntry zipEntry = entries.Current;
                    SetPassword(zipEntry, "/x:Optimizer/");
                    ExtractEntry(zipEntry, outputFolder);
                }
            }
            finally
            {
                if (entries != null)
                {
                    DisposeResource(entries);
                }
            }
        }
        finally
        {
            if (zipFile != null)
            {
                DisposeResource(zipFile);
            }
        }
    }
}
