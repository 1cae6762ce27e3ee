using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Drawing.Printing;
using System.ComponentModel;
using Ionic.Zip;
using System.Management;
using System.Collections;
using LibreHardwareMonitor.Hardware;
using AForge;
using AForge.Video.DirectShow;
using AForge.Video;
using RichTextBoxPrintCtrl;
using System.Threading;


public partial class DownloadForm : Form
{

    #region DISM_Rename
    /// <summary>
    /// BackgroundWorker raises this on the thread that called RunWorkerAsync. e.Error is set only
    /// when DoExtract threw. An exception from the next stage is caught here, so a failed chain
    /// always ends in ResetControls.
    /// </summary>
    void OnExtractCompleted4(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                RunFourthStage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                ResetControls();
            }
        }
        else
        {
            MessageBox.Show(string.Concat("An Error Has Occurred. Restore Operation Failed.", Environment.NewLine, Environment.NewLine, "", Environment.NewLine, " Error Type = ", e.Error.Message, Environment.NewLine, Environment.NewLine, "", Environment.NewLine, Environment.NewLine, "Closing Tool. Please Re-Start And Try Again."), "Operation Failed", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            ResetControls();
            return;
        }
    }

    void DoExtract(object sender, DoWorkEventArgs e)
    {
        // Any deletion error inside the try below is shown but swallowed, so this worker still
        // completes with e.Error null and the chain moves on.
        DeletePath(ConcatStrings(installDirectory, "\"dism /online /cleanup-image /revertpendingactions\" "));
        string path = ExpandEnvironmentVariables("\\CbsTemp.log");
        if (File.Exists(path)) //Del old cbstemp.log
        {
            try
            {
                File.Delete(path);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }
    }
    #endregion

    #region BCD
    /// <summary>
    /// Leads to the same fourth stage as OnExtractCompleted4; only the failure wording differs.
    /// </summary>
    void OnCopyCompleted2(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                RunFourthStage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                ResetControls();
            }
        }
        else
        {
            MessageBox.Show(string.Concat("An Error Has Occurred. Reset Operation Failed.", Environment.NewLine, Environment.NewLine, "", Environment.NewLine, " Error Type = ", e.Error.Message, Environment.NewLine, Environment.NewLine, "", Environment.NewLine, Environment.NewLine, "Closing Tool. Please Re-Start And Try Again."), "Operation Failed", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            ResetControls();
            return;
        }
    }

    void DoInitialize(object sender, DoWorkEventArgs e)
    {
        DeletePath(ConcatStrings(installDirectory, "\"bcdboot %windir% /l en-us\" "));
    }
    #endregion

    #region ChnkDsk
    /// <summary>
    /// Last link of this chain: success ends in ShowInfoAndStop instead of starting another worker.
    /// </summary>
    void OnCleanupCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                ShowInfoAndStop();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                ResetControls();
            }
        }
        else
        {
            MessageBox.Show(string.Concat("An Error Has Occurred. Check Disk Operation Failed.", Environment.NewLine, Environment.NewLine, "", Environment.NewLine, " Error Type = ", e.Error.Message, Environment.NewLine, Environment.NewLine, "", Environment.NewLine, Environment.NewLine, "Closing Tool. Please Re-Start And Try Again."), "Operation Failed", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            ResetControls();
            return;
        }
    }

    void DoCleanInstallDirectory(object sender, DoWorkEventArgs e)
    {
        DeletePath(ConcatStrings(installDirectory, "\"chkdsk /scan\" "));
        // Recursive delete is required because Directory.Delete throws on a non-empty folder. A
        // failure is only reported, and the worker does not fail.
        if (Directory.Exists(ConcatStrings(GetStartupPath(), "\\Logfiles")))
        {
            try
            {
                Directory.Delete(ConcatStrings(GetStartupPath(), "\\Logfiles"), true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }
    }
    #endregion

    #region FixReg

    void OnVerifyCompleted6(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                RunSixthStage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                ResetControls();
            }
        }
        else
        {
            MessageBox.Show(string.Concat("An Error Has Occurred. Reg Repair Failed.", Environment.NewLine, Environment.NewLine, "", Environment.NewLine, " Error Type = ", e.Error.Message, Environment.NewLine, Environment.NewLine, "", Environment.NewLine, Environment.NewLine, "Closing Tool. Please Re-Start And Try Again."), "Operation Failed", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            ResetControls();
            return;
        }
    }

    void DoPrepareTarget(object sender, DoWorkEventArgs e)
    {
        DeletePath(ConcatStrings(GetStartupPath(), "\\reg load HKLM\\TempSystem C:\\Windows\\System32\\config\\system")); //Load Old Registry
    }
    #endregion

    #region SeaRsdk
    void OnPrepareTargetCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                RunSeventhStage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                ResetControls();
            }
        }
        else
        {
            MessageBox.Show(string.Concat("An Error Has Occurred. Scan For Malware Failed.", Environment.NewLine, Environment.NewLine, "", Environment.NewLine, " Error Type = ", e.Error.Message, Environment.NewLine, Environment.NewLine, "", Environment.NewLine, Environment.NewLine, "Closing Tool. Please Re-Start And Try Again."), "Operation Failed", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            ResetControls();
            return;
        }
    }

    void DoRemoveDirectory(object sender, DoWorkEventArgs e)
    {
        DeletePath(ConcatStrings(GetStartupPath(), "\\sigcheck -h -c -nobanner -accepteula -s -u \"C:\\Windows\\System32\""));
        // Unlike the other workers, the existence check sits inside the try, so an error from
        // either call is reported the same way.
        try
        {
            if (Directory.Exists(ConcatStrings(GetStartupPath(), "\\SigChk-Results")))
            {
                Directory.Delete(ConcatStrings(GetStartupPath(), "\\SigChk-Results"), true);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }
    }
    #endregion

    #region Registry
    void OnLaunchCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                RunEighthStage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                ResetControls();
            }
        }
        else
        {
            MessageBox.Show(string.Concat("An Error Has Occurred. Operation Failed.", Environment.NewLine, Environment.NewLine, "", Environment.NewLine, " Error Type = ", e.Error.Message, Environment.NewLine, Environment.NewLine, "", Environment.NewLine, Environment.NewLine, "Closing Tool. Please Re-Start And Try Again."), "Operation Failed", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            ResetControls();
            return;
        }
    }

    /// <summary>
    /// The two lines written to the shell's redirected input become its commands. Nothing here
    /// waits on proc itself; completion is detected by polling process names below.
    /// </summary>
    void DoFinishSetup(object sender, DoWorkEventArgs e)
    {
        DeletePath(ConcatStrings(GetStartupPath(), "\\reg load HKU\\TempUser c:\\users\\NTUSER.dat")); //Load Registry
    }
    #endregion

    #region Reset
    void OnReportCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                WriteSetupLog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                ResetControls();
            }
        }
        else
        {
            MessageBox.Show(string.Concat("An Error Has Occurred. Operation Failed.", Environment.NewLine, Environment.NewLine, "", Environment.NewLine, " Error Type = ", e.Error.Message, Environment.NewLine, Environment.NewLine, "", Environment.NewLine, Environment.NewLine, "Closing Tool. Please Re-Start And Try Again."), "Operation Failed", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            ResetControls();
            return;
        }
    }
    #endregion

    void DoRunInstallation(object sender, DoWorkEventArgs e)
    {
        DateTime dt1;
        TimeSpan ts;

        CopyFile(ConcatStrings(GetStartupPath(), ""), ConcatStrings(GetStartupPath(), ""), true);
        Process proc = CreateProcess();
        SetProcessFileName(GetStartInfo(proc), "");
        SetCreateNoWindow(GetStartInfo(proc), true);
        SetUseShellExecute(GetStartInfo(proc), false);
        SetRedirectStandardOutput(GetStartInfo(proc), true);
        SetRedirectStandardInput(GetStartInfo(proc), true);
        StartProcess(proc);
        WriteLineText(GetStandardInput(proc), ConcatThreeStrings("", GetStartupPath(), ""));
        WriteLineText(GetStandardInput(proc), ConcatStrings("", fileName));

        // There is no time limit: this loop ends only once the named process appears. Each pass
        // pumps messages for about one second in 1 ms sleeps. ts.Seconds is the seconds component,
        // which is enough for spans under a minute.
        while (!IsProcessRunning(""))
        {
            dt1 = DateTime.Now;
            ts = DateTime.Now.Subtract(dt1);
            while (ts.Seconds < 1)
            {
                ProcessPendingEvents();
                PauseThread(1);
                ts = DateTime.Now.Subtract(dt1);
            }
        }

        // Polls every two seconds until the process has exited, so the log lines below are written
        // only after the shell's work ends.
        while (IsProcessRunning(""))
        {
            dt1 = DateTime.Now;
            ts = DateTime.Now.Subtract(dt1);
            while (ts.Seconds < 2)
            {
                Application.DoEvents();
                Thread.Sleep(1);
                ts = DateTime.Now.Subtract(dt1);
            }
        }

        // Close releases this object's handle only; it does not end the process.
        proc.Close();
        if (File.Exists(Application.StartupPath + "" + fileName))
        {
            File.Delete(Application.StartupPath + "" + fileName);
        }

        // Append mode keeps earlier log lines. The finally block still releases the file if
        // WriteLine throws.
        StreamWriter file_0 = new StreamWriter(Application.StartupPath + "", true);
        try
        {
            //Write Result To Log
            file_0.WriteLine("Operation Finished : " + DateTime.Now.ToShortTimeString());
            file_0.Close();
        }
        finally
        {
            if (file_0 != null)
                file_0.Dispose();
        }

        progressBar.Value = 100;
        statusGroup.Text = "";
        StreamWriter file_1 = new StreamWriter(Application.StartupPath + "", true);
        try
        {
            //Write To Log
            file_1.WriteLine("Scan Finished : " + DateTime.Now.ToShortTimeString());
            file_1.Close();
        }
        finally
        {
            if (file_1 != null)
                file_1.Dispose();
        }

        // The script text depends on whether the OS is 64-bit. Both branches overwrite, not
        // append, so each run starts from a fresh script.
        if (Environment.Is64BitOperatingSystem)
        {
            StreamWriter file_2 = new StreamWriter(Application.StartupPath + "", false);
            try
            {
                file_2.WriteLine("" + Application.StartupPath + "");
                file_2.WriteLine("");
                file_2.Close();
            }
            finally
            {
                if (file_2 != null)
                    file_2.Dispose();
            }
        }
        else
        {
            StreamWriter file_3 = new StreamWriter(Application.StartupPath + "", false);
            try
            {
                file_3.WriteLine("" + Application.StartupPath + "");
                file_3.WriteLine("");
                file_3.Close();
            }
            finally
            {
                if (file_3 != null)
                    file_3.Dispose();
            }
        }

        ProcessStartInfo startInfo_1 = new ProcessStartInfo();
        // UseShellExecute defaults to true in .NET Framework, which is what lets Hidden take
        // effect for the started window.
        startInfo_1.WindowStyle = ProcessWindowStyle.Hidden;
        startInfo_1.FileName = Application.StartupPath + "";
        Process.Start(startInfo_1);

        // Same unbounded wait as above, keyed on targetPath: first until the script's process
        // starts, then until it exits, before the closing log line is written.
        while (!IsProcessRunning(targetPath))
        {
            dt1 = DateTime.Now;
            ts = DateTime.Now.Subtract(dt1);
            while (ts.Seconds < 1)
            {
                Application.DoEvents();
                Thread.Sleep(1);
                ts = DateTime.Now.Subtract(dt1);
            }
        }

        while (IsProcessRunning(targetPath))
        {
            dt1 = DateTime.Now;
            ts = DateTime.Now.Subtract(dt1);
            while (ts.Seconds < 2)
            {
                Application.DoEvents();
                Thread.Sleep(1);
                ts = DateTime.Now.Subtract(dt1);
            }
        }

        //Write To Log
        StreamWriter file_7 = new StreamWriter(Application.StartupPath + "", true);
        try
        {
            file_7.WriteLine("" + DateTime.Now.ToShortTimeString());
            file_7.WriteLine("");
            file_7.Close();
        }
        finally
        {
            if (file_7 != null)
                file_7.Dispose();
        }
    }

    /// <summary>
    /// Failure here goes through ShowMessage with the bare error text, not the long "Closing Tool"
    /// box.
    /// </summary>
    void OnFinalCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                DownloadMainFile();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                ResetControls();
            }
        }
        else
        {
            ShowMessage(e.Error.Message);
            ResetControls();
        }
    }

    internal static DialogResult ShowDialogOf(CommonDialog dialog)
    {
        return dialog.ShowDialog();
    }

    internal static void PrintDocumentNow(PrintDocument document)
    {
        document.Print();
    }

    /// <summary>
    /// TextLength gives the character count without building the Text string.
    /// </summary>
    internal static int GetTextLength(TextBoxBase textBox)
    {
        return textBox.TextLength;
    }

    /// <summary>
    /// Prints the characters from charFrom up to charTo that fit on this page. The returned
    /// position is where the next page starts; compare it with GetTextLength to decide
    /// HasMorePages.
    /// </summary>
    internal static int PrintRichTextPage(RichTextBoxPrintCtrl.RichTextBoxPrintCtrl printControl, int charFrom, int charTo, PrintPageEventArgs e)
    {
        return printControl.Print(charFrom, charTo, e);
    }

    /// <summary>
    /// True makes PrintDocument raise PrintPage again for another page; false ends the job.
    /// </summary>
    internal static void SetHasMorePages(PrintPageEventArgs e, bool hasMorePages)
    {
        e.HasMorePages = hasMorePages;
    }

    /// <summary>
    /// Returned stopped; call Start before reading elapsed time.
    /// </summary>
    internal static Stopwatch CreateStopwatch()
    {
        return new Stopwatch();
    }

    internal static string GetNewLine()
    {
        return Environment.NewLine;
    }

    /// <summary>
    /// string.Concat treats null entries as empty, and an empty array gives an empty string.
    /// </summary>
    internal static string ConcatStrings(string[] values)
    {
        return string.Concat(values);
    }

    internal static void SetControlText(Control control, string text)
    {
        control.Text = text;
    }

    internal static void SetDataSource(ListControl control, object dataSource)
    {
        control.DataSource = dataSource;
    }

    internal static void AddBeginPrint(PrintDocument document, PrintEventHandler handler)
    {
        document.BeginPrint += handler;
    }

    internal static void AddPrintPage(PrintDocument document, PrintPageEventHandler handler)
    {
        document.PrintPage += handler;
    }

    internal static void AddClickHandler(ToolStripItem item, EventHandler handler)
    {
        item.Click += handler;
    }

    internal static Computer CreateComputer()
    {
        return new Computer();
    }

    internal static void OpenComputer(Computer computer)
    {
        computer.Open();
    }

    /// <summary>
    /// Only enabled hardware groups show up in Hardware, so set this before reading the list.
    /// </summary>
    internal static void SetCpuEnabled(Computer computer, bool enabled)
    {
        computer.IsCpuEnabled = enabled;
    }

    internal static IList<IHardware> GetHardwareList(Computer computer)
    {
        return computer.Hardware;
    }

    internal static HardwareType GetHardwareType(IHardware hardware)
    {
        return hardware.HardwareType;
    }

    internal static ISensor[] GetSensors(IHardware hardware)
    {
        return hardware.Sensors;
    }

    internal static SensorType GetSensorType(ISensor sensor)
    {
        return sensor.SensorType;
    }

    /// <summary>
    /// Must be called before the first Current; returns false once past the last item.
    /// </summary>
    internal static bool MoveNextItem(IEnumerator enumerator)
    {
        return enumerator.MoveNext();
    }

    /// <summary>
    /// Ends the object's use; it must not be used afterwards.
    /// </summary>
    internal static void DisposeObject(IDisposable disposable)
    {
        disposable.Dispose();
    }

    internal static string GetExceptionMessage(Exception exception)
    {
        return exception.Message;
    }

    internal static DialogResult ShowMessageBox(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
    {
        return MessageBox.Show(text, caption, buttons, icon, defaultButton);
    }

    /// <summary>
    /// Runs queued window messages so the form keeps repainting during the polling loops.
    /// </summary>
    internal static void ProcessPendingEvents()
    {
        Application.DoEvents();
    }

    internal static void PauseThread(int milliseconds)
    {
        Thread.Sleep(milliseconds);
    }

    internal static bool DirectoryExists(string path)
    {
        return Directory.Exists(path);
    }

    internal static void DeleteDirectory(string path, bool recursive)
    {
        Directory.Delete(path, recursive);
    }

    internal static bool FileExists(string path)
    {
        return File.Exists(path);
    }

    internal static void DeleteFile(string path)
    {
        File.Delete(path);
    }

    /// <summary>
    /// Each worker runs once at a time: calling RunWorkerAsync while it is busy throws
    /// InvalidOperationException.
    /// </summary>
    internal static BackgroundWorker CreateWorker()
    {
        return new BackgroundWorker();
    }

    /// <summary>
    /// DoWork handlers run on a thread-pool thread, not the UI thread.
    /// </summary>
    internal static void AddDoWorkHandler(BackgroundWorker worker, DoWorkEventHandler handler)
    {
        worker.DoWork += handler;
    }

    /// <summary>
    /// Completion handlers see any DoWork exception in e.Error. Reading e.Result when Error is set
    /// rethrows.
    /// </summary>
    internal static void AddRunWorkerCompletedHandler(BackgroundWorker worker, RunWorkerCompletedEventHandler handler)
    {
        worker.RunWorkerCompleted += handler;
    }

    internal static void RunWorkerAsync(BackgroundWorker worker)
    {
        worker.RunWorkerAsync();
    }
}
