/*
 * Completes a background download step for a Windows repair routine and unpacks the tool's data
 * archive. When the worker ends without error, the completion handler picks a script and status
 * file names by OS bitness, resets the progress labels, deletes any install.esd and seeds the
 * download log with two ERROR lines. If isBusy is false, it launches a hidden command script,
 * polls the file system until the expected files appear and grow past 10000 bytes, and then
 * appends the log text to richTextBox. The polling runs on the UI thread and keeps the form
 * responsive through Application.DoEvents. The extraction method has the DoWork signature and
 * writes every archive entry under the glassassure-data folder.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

public partial class AppConfig : Form
{
    /// <summary>
    /// Has the RunWorkerCompleted signature, so it runs after a worker's DoWork returns. A null
    /// e.Error selects the download path, and any other value selects the error path at the end.
    /// </summary>
    private void OnImageRepairDataExtracted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Error == null)
        {
            try
            {
                // Bitness selects the script and the files it waits on: bitscli_x64.cmd waits on
                // install.wim and then bitscli_download_out.txt, while bitscli_x86.cmd waits on
                // glassbit_download_out.txt and then install.wim.
                if (Environment.Is64BitOperatingSystem)
                {
                    this.ToolBarButton03.Enabled = true;
                    this.progressBar2.Value = 0;
                    this.bytesLabel2.Text = "Running Automated Microsoft Windows Repair Utility - Download Required System Files";
                    this.speedLabel2.Text = "Status: Downloading Setup Files..";
                    this.percentLabel2.Text = "Please wait while we download the required system files.. This may take a few minutes.";
                    this.messageLabel.Text = "";
                    // Removes any install.esd left from an earlier run before the helper starts.
                    if (File.Exists(Application.StartupPath + "\\install.esd"))
                    {
                        File.Delete(Application.StartupPath + "\\install.esd");
                    }
                    this.TouchFilesRecursive(Application.StartupPath + "\\glassassure-data");
                    // Passing false for append truncates the file, so every run starts the log
                    // with exactly the two ERROR lines written below.
                    StreamWriter streamWriter = new StreamWriter(Application.StartupPath + "\\bitscli_download_out.txt", false);
                    // The finally block disposes the writer even if WriteLine throws. Disposing
                    // after Close has no further effect.
                    try
                    {
                        streamWriter.WriteLine("ERROR 0 0 " + Application.StartupPath + "\\install.wim");
                        streamWriter.WriteLine("ERROR 0 0 " + Application.StartupPath + "\\install.esd");
                        streamWriter.Close();
                    }
                    finally
                    {
                        if (streamWriter != null)
                        {
                            streamWriter.Dispose();
                        }
                    }
                    // When isBusy is false, the helper runs and the method returns after the log
                    // is appended. That path never resets isBusy or the interface. When isBusy is
                    // true, the helper is skipped and control falls through to the reset and
                    // message box.
                    if (!this.isBusy)
                    {
                        Process helperProcess = Process.Start(new ProcessStartInfo
                        {
                            WindowStyle = ProcessWindowStyle.Hidden,
                            FileName = Application.StartupPath + "\\bitscli_x64.cmd"
                        });
                        // Waits until the helper creates install.wim, checking about every 2
                        // seconds, or until the helper has ended without it.
                        while (!File.Exists(Application.StartupPath + "\\install.wim") && (helperProcess == null || !helperProcess.HasExited))
                        {
                            // The inner loop pumps messages and sleeps 1 ms per pass until about 2
                            // seconds have passed. TimeSpan.Seconds is only the seconds component,
                            // but within a 2 second window it equals the elapsed whole seconds.
                            DateTime now = DateTime.Now;
                            TimeSpan timeSpan = DateTime.Now.Subtract(now);
                            while (timeSpan.Seconds < 2)
                            {
                                Application.DoEvents();
                                Thread.Sleep(1);
                                timeSpan = DateTime.Now.Subtract(now);
                            }
                        }
                        // The seeded file is already a little over 10000 bytes only if the install
                        // path is very long. In practice this waits until the helper has written
                        // more than 10000 bytes of output.
                        while (new FileInfo(Application.StartupPath + "\\bitscli_download_out.txt").Length <= 10000L && (helperProcess == null || !helperProcess.HasExited))
                        {
                            DateTime now = DateTime.Now;
                            TimeSpan timeSpan = DateTime.Now.Subtract(now);
                            while (timeSpan.Seconds < 2)
                            {
                                Application.DoEvents();
                                Thread.Sleep(1);
                                timeSpan = DateTime.Now.Subtract(now);
                            }
                        }
                        if (helperProcess != null)
                        {
                            helperProcess.Dispose();
                        }
                        StreamReader streamReader = new StreamReader(Application.StartupPath + "\\bitscli_download_out.txt");
                        try
                        {
                            // Adds a blank line and then the whole helper output to the log box.
                            // The returns inside these try blocks still run the finally blocks, so
                            // the reader is disposed.
                            this.richTextBox.Text += Environment.NewLine;
                            this.richTextBox.Text = this.richTextBox.Text + Environment.NewLine + streamReader.ReadToEnd();
                            streamReader.Close();
                            return;
                        }
                        finally
                        {
                            if (streamReader != null)
                            {
                                streamReader.Dispose();
                            }
                        }
                    }
                    this.ToolBarButton03.Enabled = true;
                    this.isBusy = false;
                    this.mainTabs.SelectedTab = this.logTab;
                    this.ResetInterface();
                    // The dialog depends on logText: an empty string shows a plain information message,
                    // and any other value is inserted into a warning message.
                    if (this.logText == "")
                    {
                        MessageBox.Show("(message 1)", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                        return;
                    }
                    MessageBox.Show("(message 2)" + Environment.NewLine + Environment.NewLine + "(message 3)" + Environment.NewLine + this.logText + Environment.NewLine + "(message 4)" + Environment.NewLine + Environment.NewLine + "(message 5)", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    return;
                }
                // The 32-bit branch repeats the 64-bit flow. Its prompt asks the user to select a
                // download channel source.
                this.ToolBarButton03.Enabled = true;
                this.progressBar2.Value = 0;
                this.bytesLabel2.Text = "Microsoft Windows Repair Utility Download";
                this.speedLabel2.Text = "Status: Downloading Setup Files..";
                this.percentLabel2.Text = "Please select a Download Channel Source.";
                this.messageLabel.Text = "";
                if (File.Exists(Application.StartupPath + "\\install.esd"))
                {
                    File.Delete(Application.StartupPath + "\\install.esd");
                }
                // Here the touched path is install.wim, not the data folder.
                this.TouchFilesRecursive(Application.StartupPath + "\\install.wim");
                StreamWriter streamWriter2 = new StreamWriter(Application.StartupPath + "\\bitscli_download_out.txt", false);
                try
                {
                    streamWriter2.WriteLine("ERROR 0 0 " + Application.StartupPath + "\\install.wim");
                    streamWriter2.WriteLine("ERROR 0 0 " + Application.StartupPath + "\\install.esd");
                    streamWriter2.Close();
                }
                finally
                {
                    if (streamWriter2 != null)
                    {
                        streamWriter2.Dispose();
                    }
                }
                if (!this.isBusy)
                {
                    Process helperProcess = Process.Start(new ProcessStartInfo
                    {
                        WindowStyle = ProcessWindowStyle.Hidden,
                        FileName = Application.StartupPath + "\\bitscli_x86.cmd"
                    });
                    // Waits for the helper's own output file, not the seeded
                    // bitscli_download_out.txt, or until the helper has ended without it.
                    while (!File.Exists(Application.StartupPath + "\\glassbit_download_out.txt") && (helperProcess == null || !helperProcess.HasExited))
                    {
                        DateTime now = DateTime.Now;
                        TimeSpan timeSpan = DateTime.Now.Subtract(now);
                        while (timeSpan.Seconds < 2)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                            timeSpan = DateTime.Now.Subtract(now);
                        }
                    }
                    // Keeps waiting while install.wim is still missing or not yet past 10000 bytes.
                    while ((!File.Exists(Application.StartupPath + "\\install.wim") || new FileInfo(Application.StartupPath + "\\install.wim").Length <= 10000L) && (helperProcess == null || !helperProcess.HasExited))
                    {
                        DateTime now = DateTime.Now;
                        TimeSpan timeSpan = DateTime.Now.Subtract(now);
                        while (timeSpan.Seconds < 2)
                        {
                            Application.DoEvents();
                            Thread.Sleep(1);
                            timeSpan = DateTime.Now.Subtract(now);
                        }
                    }
                    if (helperProcess != null)
                    {
                        helperProcess.Dispose();
                    }
                    StreamReader streamReader = new StreamReader(Application.StartupPath + "\\glassbit_download_out.txt");
                    try
                    {
                        this.richTextBox.Text += Environment.NewLine;
                        this.richTextBox.Text = this.richTextBox.Text + Environment.NewLine + streamReader.ReadToEnd();
                        streamReader.Close();
                        return;
                    }
                    finally
                    {
                        if (streamReader != null)
                        {
                            streamReader.Dispose();
                        }
                    }
                }
                this.ToolBarButton03.Enabled = true;
                this.isBusy = false;
                this.mainTabs.SelectedTab = this.logTab;
                this.ResetInterface();
                if (this.logText == "")
                {
                    MessageBox.Show("(message 2)", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    return;
                }
                MessageBox.Show("(message 6)" + Environment.NewLine + Environment.NewLine + "(message 3)" + Environment.NewLine + this.logText + Environment.NewLine + "(message 4)" + Environment.NewLine + Environment.NewLine + "(message 7)", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                this.progressBar2.Value = 0;
                this.bytesLabel2.Text = "Microsoft Windows Repair Utility Download";
                this.speedLabel2.Text = "Status: Awaiting Instructions..";
                this.percentLabel2.Text = "Please select a Download Channel Source.";
                this.messageLabel.Text = "";
                if (this.isBusy)
                {
                    this.ResetInterface();
                }
            }
            return;
        }
        // Reached when the worker's DoWork threw. Unlike the catch above, it also re-enables
        // ToolBarButton03.
        MessageBox.Show(e.Error.Message);
        this.progressBar2.Value = 0;
        this.bytesLabel2.Text = "Microsoft Windows Repair Utility Download";
        this.speedLabel2.Text = "Status: Awaiting Instructions..";
        this.percentLabel2.Text = "Please select a Download Channel Source.";
        this.messageLabel.Text = "";
        if (this.isBusy)
        {
            this.ResetInterface();
        }
        this.ToolBarButton03.Enabled = true;
    }

    /// <summary>
    /// Extracts every entry of glassassure-data.zip in the startup folder into the glassassure-data
    /// subfolder. ReadConfig is called with the archive name first, before the archive is opened.
    /// </summary>
    private void ExtractImageRepairData(object sender, DoWorkEventArgs e)
    {
        this.ReadConfig("glassassure-data.zip");
        string archivePath = Application.StartupPath + "\\glassassure-data.zip";
        string targetPath = Application.StartupPath + "\\glassassure-data";
        // ZipFile.Read opens the archive and throws if the file is missing or not a valid zip. The
        // outer finally disposes the archive after all entries are processed or after any failure.
        ZipFile zipFile = ZipFile.Read(archivePath);
        try
        {
            // The explicit enumerator with Dispose in finally is the expanded form of a foreach
            // over the entries.
            IEnumerator<ZipEntry> enumerator = zipFile.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ZipEntry current = enumerator.Current;
                    // Each entry goes through SetZipEntryPassword before Extract, so that setting
                    // applies when the entry is read.
                    SetZipEntryPassword(current, "");
                    // Extract recreates the entry's relative path under targetPath. An exception
                    // from any entry stops the loop, and entries already written are left on disk.
                    current.Extract(targetPath);
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
        }
        finally
        {
            if (zipFile != null)
            {
                zipFile.Dispose();
            }
        }
    }
}
