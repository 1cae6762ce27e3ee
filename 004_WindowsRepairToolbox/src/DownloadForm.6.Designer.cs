public partial class DownloadForm : System.Windows.Forms.Form
{
    internal static string GetNewLine()
    {
        return System.Environment.NewLine;
    }

    private void OnFirstStageCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                CheckBackupOption();
            }
            catch (System.Exception ex)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                AbortInstall();
            }
        }
        else
        {
            ShowMessageBox(JoinStrings(new[]{"This computer is missing a file or files that are required for this program to operate properly.", GetNewLine(), GetNewLine(), "File: vcredist_x86.exe", GetNewLine(), "Error: ", GetExceptionMessage(GetError(e)), GetNewLine(), GetNewLine(), "In an attempt to remedy this issue, you will need to reinstall this program.", GetNewLine(), GetNewLine(), "For more information please visit ElteDex.com"}), "T001 - File Missing", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            AbortInstall();
        }
    }

    private void FirstStageWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        DeleteTarget(ConcatStrings(sourceUrl, "vcredist_x86.exe"));
        string filename = ExpandEnvironmentPath("vcredist_x86.EXE");
        if (FileExists(filename))
        {
            try
            {
                DeleteFile(filename);
            }
            catch (System.Exception ex)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
    }

    private void OnSecondStageCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                CheckBackupOption();
            }
            catch (System.Exception ex)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                AbortInstall();
            }
        }
        else
        {
            ShowMessageBox(JoinStrings(new[]{"This computer is missing a file or files that are required for this program to operate properly.", GetNewLine(), GetNewLine(), "File: vcredist_x64.exe", GetNewLine(), "Error: ", GetExceptionMessage(GetError(e)), GetNewLine(), GetNewLine(), "In an attempt to remedy this issue, you will need to reinstall this program.", GetNewLine(), GetNewLine(), "For more information please visit ElteDex.com"}), "T001 - File Missing", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            AbortInstall();
        }
    }

    private void SecondStageWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        DeleteTarget(ConcatStrings(sourceUrl, "vcredist_x64.exe"));
    }

    private void OnThirdStageCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                StartUpdate();
            }
            catch (System.Exception ex)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                AbortInstall();
            }
        }
        else
        {
            ShowMessageBox(JoinStrings(new[]{"This computer is missing a file or files that are required for this program to operate properly.", GetNewLine(), GetNewLine(), "File: vcredist_2005_x86.exe", GetNewLine(), "Error: ", GetExceptionMessage(GetError(e)), GetNewLine(), GetNewLine(), "In an attempt to remedy this issue, you will need to reinstall this program.", GetNewLine(), GetNewLine(), "For more information please visit ElteDex.com"}), "T001 - File Missing", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            AbortInstall();
        }
    }

    private void ThirdStageWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        DeleteTarget(ConcatStrings(sourceUrl, "vcredist_2005_x86.exe"));
        if (FileExists(ConcatStrings(GetStartupPath(), "vcredist_2005_x86.EXE")))
        {
            try
            {
                DeleteFile(ConcatStrings(GetStartupPath(), "vcredist_2005_x86.exe"));
            }
            catch (System.Exception ex)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
    }

    private void OnFourthStageCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                RunSecondStep();
            }
            catch (System.Exception ex)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                AbortInstall();
            }
        }
        else
        {
            ShowMessageBox(JoinStrings(new[]{"This computer is missing a file or files that are required for this program to operate properly.", GetNewLine(), GetNewLine(), "File: vcredist_2005_x64.exe", GetNewLine(), "Error: ", GetExceptionMessage(GetError(e)), GetNewLine(), GetNewLine(), "In an attempt to remedy this issue, you will need to reinstall this program.", GetNewLine(), GetNewLine(), "For more information please visit ElteDex.com"}), "T001 - File Missing", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            AbortInstall();
        }
    }

    private void FourthStageWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        DeleteTarget(ConcatStrings(GetStartupPath(), "vcredist_2005_x64.exe"));
    }

    private void OnFifthStageCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                RunThirdStep();
            }
            catch (System.Exception ex)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                AbortInstall();
            }
        }
        else
        {
            ShowMessageBox(JoinStrings(new[]{"This computer is missing a file or files that are required for this program to operate properly.", GetNewLine(), GetNewLine(), "File: vcredist_2008_x86.exe", GetNewLine(), "Error: ", GetExceptionMessage(GetError(e)), GetNewLine(), GetNewLine(), "In an attempt to remedy this issue, you will need to reinstall this program.", GetNewLine(), GetNewLine(), "For more information please visit ElteDex.com."}), "T001 - File Missing", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            AbortInstall();
        }
    }

    private void FifthStageWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        DeleteTarget(ConcatStrings(GetStartupPath(), "vcredist_2008_x86.exe"));
        try
        {
            if (DirectoryExists(ConcatStrings(GetStartupPath(), "vcredist_2008_x86.exe")))
            {
                DeleteDirectory(ConcatStrings(GetStartupPath(), "vcredist_2008_x86.exe"), true);
            }
        }
        catch (System.Exception ex)
        {
            ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }

    private void OnSixthStageCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                RunFourthStep();
            }
            catch (System.Exception ex)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                AbortInstall();
            }
        }
        else
        {
            ShowMessageBox(JoinStrings(new[]{"This computer is missing a file or files that are required for this program to operate properly.", GetNewLine(), GetNewLine(), "File: vcredist_2008_x64.exe", GetNewLine(), "Error: ", GetExceptionMessage(GetError(e)), GetNewLine(), GetNewLine(), "In an attempt to remedy this issue, you will need to reinstall this program.", GetNewLine(), GetNewLine(), "For more information please visit ElteDex.com"}), "T001 - File Missing", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            AbortInstall();
        }
    }

    private void SixthStageWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        DeleteTarget(ConcatStrings(GetStartupPath(), "vcredist_2008_x64.exe"));
    }

    private void OnSeventhStageCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                WriteLogFile();
            }
            catch (System.Exception ex)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                AbortInstall();
            }
        }
        else
        {
            ShowMessageBox(JoinStrings(new[]{"This computer is missing a file or files that are required for this program to operate properly.", GetNewLine(), GetNewLine(), "File: vcredist_2010_x86.exe", GetNewLine(), "Error: ", GetExceptionMessage(GetError(e)), GetNewLine(), GetNewLine(), "In an attempt to remedy this issue, you will need to reinstall this program.", GetNewLine(), GetNewLine(), "For more information please visit ElteDex.com."}), "T001 - File Missing", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            AbortInstall();
        }
    }

    private void RunSetupAndLaunch(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
        System.DateTime dateTime;
        System.DateTime waitStart;
        CopyFile(ConcatStrings(GetStartupPath(), "vcredist_2010_x86.exe"), ConcatStrings(GetStartupPath(), "vcredist_x86.exe"), true);

        System.Diagnostics.Process process = CreateProcess();
        SetProcessFileName(GetStartInfo(process), "RNC.BAT");
        SetCreateNoWindow(GetStartInfo(process), true);
        SetUseShellExecute(GetStartInfo(process), false);
        SetRedirectStandardOutput(GetStartInfo(process), true);
        SetRedirectStandardInput(GetStartInfo(process), true);
        StartProcess(process);
        WriteLineText(GetStandardInput(process), ConcatThreeStrings("moddirectx", GetStartupPath(), ""));
        WriteLineText(GetStandardInput(process), ConcatStrings("dtpath", fileName2));

        while (!IsProcessRunning("vcredist_x86.exe"))
        {
            waitStart = System.DateTime.Now;
            while (System.DateTime.Now.Subtract(waitStart).Seconds < 1)
            {
                ProcessEvents();
                SleepThread(1);
            }
        }

        while (IsProcessRunning("vcredist_x86.exe"))
        {
            waitStart = System.DateTime.Now;
            while (System.DateTime.Now.Subtract(waitStart).Seconds < 2)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(1);
            }
        }

        process.Close();
        if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + "\\vcredist\\" + fileName2))
        {
            System.IO.File.Delete(System.Windows.Forms.Application.StartupPath + "\\vcredist\\" + fileName2);
        }

        using (System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(System.Windows.Forms.Application.StartupPath + "\\vcredist\\vcrV.txt", true))
        {
            dateTime = System.DateTime.Now;
            streamWriter.WriteLine("vcredist_2010_x86 was completed on {0}", dateTime.ToShortTimeString());
            streamWriter.Close();
        }

        Invoke((System.Windows.Forms.MethodInvoker)(() =>
        {
            progressBar.Value = 100;
            statusGroup.Text = "Complete";
        }));
        using (System.IO.StreamWriter streamWriter3 = new System.IO.StreamWriter(System.Windows.Forms.Application.StartupPath + "\\vcredist\\vcrV.txt", true))
        {
            dateTime = System.DateTime.Now;
            streamWriter3.WriteLine("vcredist_x86 was completed on {0}", dateTime.ToShortTimeString());
            streamWriter3.Close();
        }

        if (System.Environment.Is64BitOperatingSystem)
        {
            using (System.IO.StreamWriter streamWriter5 = new System.IO.StreamWriter(System.Windows.Forms.Application.StartupPath + "\\vcredist\\dxwebsetup.dat", false))
            {
                streamWriter5.WriteLine("file=" + System.Windows.Forms.Application.StartupPath + "\\vcredist\\dxdllreg_x86.cab");
                streamWriter5.WriteLine("root_value HKEY_LOCAL_MACHINE\\Software\\Wow6432Node\\Microsoft\\DirectX");
                streamWriter5.Close();
            }
        }
        else
        {
            using (System.IO.StreamWriter streamWriter6 = new System.IO.StreamWriter(System.Windows.Forms.Application.StartupPath + "\\vcredist\\dxwebsetup.dat", false))
            {
                streamWriter6.WriteLine("file=" + System.Windows.Forms.Application.StartupPath + "\\vcredist\\dxdllreg_x86.cab");
                streamWriter6.WriteLine("env64_value x86=true");
                streamWriter6.Close();
            }
        }

        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
        {
            WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden,
            FileName = System.Windows.Forms.Application.StartupPath + "\\vcredist\\dxsetup.exe"
        });

        while (!IsProcessRunning(processName))
        {
            waitStart = System.DateTime.Now;
            while (System.DateTime.Now.Subtract(waitStart).Seconds < 1)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(1);
            }
        }

        while (IsProcessRunning(processName))
        {
            waitStart = System.DateTime.Now;
            while (System.DateTime.Now.Subtract(waitStart).Seconds < 2)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(1);
            }
        }

        using (System.IO.StreamWriter streamWriter7 = new System.IO.StreamWriter(System.Windows.Forms.Application.StartupPath + "\\vcredist\\vcrV.txt", true))
        {
            dateTime = System.DateTime.Now;
            streamWriter7.WriteLine("DirectX from dxupdate was completed on {0}", dateTime.ToShortTimeString());
            streamWriter7.WriteLine("");
            streamWriter7.Close();
        }
    }

    private void OnFinalStageCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        if (GetError(e) == null)
        {
            try
            {
                DownloadUpdate3();
            }
            catch (System.Exception ex)
            {
                ShowMessageBox(GetExceptionMessage(ex), "", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                AbortInstall();
            }
        }
        else
        {
            ShowMessage(GetExceptionMessage(GetError(e)));
            AbortInstall();
        }
    }

    internal static System.Windows.Forms.DialogResult ShowCommonDialog(System.Windows.Forms.CommonDialog commonDialog1)
    {
        return commonDialog1.ShowDialog();
    }

    internal static void PrintDocumentNow(System.Drawing.Printing.PrintDocument document)
    {
        document.Print();
    }

    internal static int GetTextLength(System.Windows.Forms.TextBoxBase rtfContents)
    {
        return rtfContents.TextLength;
    }

    internal static int PrintRichTextPage(RichTextBoxPrintCtrl.RichTextBoxPrintCtrl richTextBoxPrintCtrl1, int printStart, int TextLength, System.Drawing.Printing.PrintPageEventArgs e)
    {
        return richTextBoxPrintCtrl1.Print(printStart, TextLength, e);
    }

    internal static void SetHasMorePages(System.Drawing.Printing.PrintPageEventArgs printPageEventArgs, bool value)
    {
        printPageEventArgs.HasMorePages = value;
    }

    internal static System.Diagnostics.Stopwatch CreateStopwatch()
    {
        return new System.Diagnostics.Stopwatch();
    }

    internal static string JoinStrings(string[] parts)
    {
        return string.Concat(parts);
    }

    internal static void SetControlText(System.Windows.Forms.Control control, string text)
    {
        control.Text = text;
    }

    internal static void SetDataSource(System.Windows.Forms.ListControl listControl, object dataSource)
    {
        listControl.DataSource = dataSource;
    }

    internal static void AddBeginPrintHandler(System.Drawing.Printing.PrintDocument document, System.Drawing.Printing.PrintEventHandler handler)
    {
        document.BeginPrint += handler;
    }

    internal static void AddPrintPageHandler(System.Drawing.Printing.PrintDocument document, System.Drawing.Printing.PrintPageEventHandler handler)
    {
        document.PrintPage += handler;
    }

    internal static void AddClickHandler(System.Windows.Forms.ToolStripItem item, System.EventHandler handler)
    {
        item.Click += handler;
    }

    internal static OpenHardwareMonitor.Hardware.Computer CreateHardwareComputer()
    {
        return new OpenHardwareMonitor.Hardware.Computer();
    }

    internal static void OpenComputer(OpenHardwareMonitor.Hardware.Computer computer)
    {
        computer.Open();
    }

    internal static void SetCpuEnabled(OpenHardwareMonitor.Hardware.Computer computer, bool enabled)
    {
        computer.CPUEnabled = enabled;
    }

    internal static OpenHardwareMonitor.Hardware.IHardware[] GetHardwareItems(OpenHardwareMonitor.Hardware.Computer computer)
    {
        return computer.Hardware;
    }

    internal static OpenHardwareMonitor.Hardware.HardwareType GetHardwareType(OpenHardwareMonitor.Hardware.IHardware hardware)
    {
        return hardware.HardwareType;
    }

    internal static OpenHardwareMonitor.Hardware.ISensor[] GetSensors(OpenHardwareMonitor.Hardware.IHardware hardware)
    {
        return hardware.Sensors;
    }

    internal static OpenHardwareMonitor.Hardware.SensorType GetSensorType(OpenHardwareMonitor.Hardware.ISensor sensor)
    {
        return sensor.SensorType;
    }

    internal static string GetExceptionMessage(System.Exception exception)
    {
        return exception.Message;
    }

    internal static System.Windows.Forms.DialogResult ShowMessageBox(string text, string caption, System.Windows.Forms.MessageBoxButtons buttons, System.Windows.Forms.MessageBoxIcon icon, System.Windows.Forms.MessageBoxDefaultButton defaultButton)
    {
        return System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon, defaultButton);
    }

    internal static void ProcessEvents()
    {
        System.Windows.Forms.Application.DoEvents();
    }
}
